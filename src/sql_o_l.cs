/*
 * Supplies the Oracle-specific parts to sql_db_l: connection and command objects, the data source
 * text, the login part of the connection string, and the mapping of OracleException numbers to the
 * shared error categories.
 */
using System;
using Oracle.DataAccess.Client;

// Oracle (ODP.NET): Data Source=server_name_s/instance_s (empty: db_n.oracle_s, xe or orcl), one statement per command, no trailing ";"
public class sql_o_l : sql_db_l {
	/// <summary>
	/// An empty instance_s takes the service name from db_n.oracle_s. For example, host dbhost with
	/// instance XE gives Data Source=dbhost/XE;.
	/// </summary>
	public sql_o_l(z_l z_ni) : base(z_ni, "Oracle", new OracleConnection(), new OracleCommand(), "Data Source=" + z_ni.server_name_s + "/" + ("" == z_ni.instance_s ? z_ni.db_n.oracle_s : z_ni.instance_s) + ";") { }
	protected override string login_s(string user_id_si, string passwd_si) {
		return "User Id=" + z_n.sql_char_s(user_id_si) + ";Password=" + z_n.sql_char_s(passwd_si) + ";Connection Timeout=" + z_n.timeout_connect + ";";
	}
	protected override bool error_b(Exception e_ti) {
		if (false == e_ti is OracleException) return false;
		// Other exception types return false untouched. The Oracle number is prefixed with db_s,
		// so the O codes below match only when db_s is O.
		z_n.db_error_s = db_s + ((OracleException)e_ti).Number;
		if (true == z_n.equal_b(z_n.db_error_s, "O955")) z_n.db_i_error_s = "EXIST";
		else if (true == z_n.equal_b(z_n.db_error_s, "O942", "O1418", "O4043", "O4080")) z_n.db_i_error_s = "NOT_EXIST";
		else if (true == z_n.equal_b(z_n.db_error_s, "O1")) z_n.db_i_error_s = "DUPLICATE_KEY";
		return true;
	}
}
