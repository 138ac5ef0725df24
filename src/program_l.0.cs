using System;
using System.Collections;

/// <summary>PROGRAM_L:ﾌﾟﾛｸﾞﾗﾑの項目</summary>
public partial class program_l
{
	/// <summary>login_id_s/login_password_s:LOGIN利用者  sql_permission_s:SQL利用者の権限  job_permission_s:業務の権限  table_s:主表</summary>
	public string login_id_s = "", login_password_s = "", sql_permission_s = "", job_permission_s = "", table_s = "";
}
