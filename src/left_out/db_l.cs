/*
 * Keeps the SQL fragments and name parts that vary by database kind, so generated SQL can read the
 * concatenation operator, cursor syntax, current-time expressions and lock hints from fields.
 * set_b resets a few defaults and fills the dialect fields for kind "M", "O", "I", "P", "L", "F"
 * or "H" with the system short name. db_s then combines the stored prefix and suffix parts with
 * the permission, part and input/output letter into a database name, steered by a REAL/TEST flag
 * and a control string.
 */
using System;

/// <summary>
/// m_test1_s, m_test2_s and link_s start as null, not empty, until set_b assigns them, so set_b
/// must run before db_s. db_s reads character 2 of its control string, which therefore needs at
/// least three characters. 'M' picks the m_ parts with "D" or "M". Anything else picks the w_ parts
/// with the input/output letter or "W". The permission, part and letter are appended unless
/// character 3 is 'X'. After set_b("P","AB",…), db_s("XXY","REAL","INP","U1","P","P") returns
/// "I_AB_R_W_U1.U1PI".
/// </summary>
public class db_l
{
	/// <summary>検証用単独データベースのデータベース名（英大文字１文字目）</summary>
	public string m_test1_s;

	/// <summary>検証用単独データベースのデータベース名（英大文字２文字目）</summary>
	public string m_test2_s;

	/// <summary>データベースのリンク用</summary>
	public string link_s;

	/// <summary>本番用単独データベースのデータベース名（英大文字１文字目）</summary>
	public string m_real1_s = string.Empty;

	/// <summary>本番用データ分割用ＷＳ用データベースのデータベース名（英大文字１文字目）</summary>
	public string w_real1_s = string.Empty;

	/// <summary>検証用データ分割用ＷＳ用データベースのデータベース名（英大文字１文字目）</summary>
	public string w_test1_s = string.Empty;

	/// <summary>本番用単独データベースのデータベース名（英大文字２文字目）</summary>
	public string m_real2_s = string.Empty;

	/// <summary>本番用データ分割用ＷＳ用データベースのデータベース名（英大文字２文字目）</summary>
	public string w_real2_s = string.Empty;

	/// <summary>検証用データ分割用ＷＳ用データベースのデータベース名（英大文字２文字目）</summary>
	public string w_test2_s = string.Empty;

	/// <summary>カーソル宣言で使用する文字（前半部分）</summary>
	public string cursor1_s = string.Empty;

	/// <summary>カーソル宣言で使用する文字（後半部分）</summary>
	public string cursor2_s = string.Empty;

	/// <summary>SELECT部で使用の文字（ など）/ ORACLE等には無し</summary>
	public string set1_s = string.Empty;

	/// <summary>SELECT部で使用の文字（ INT判定:=系 / MS判定＝系 ）</summary>
	public string set2_s = string.Empty;

	/// <summary>文末の文字（orcl判定';'のみあり）</summary>
	public string e_s = string.Empty;

	/// <summary>D / ＠</summary>
	public string d_s = string.Empty;

	/// <summary>from ORCL用付加文字列(+ DUAL等)</summary>
	public string from_dual_s = string.Empty;

	/// <summary>SUBSTRING / SUBSTR</summary>
	public string substr_s = string.Empty;

	/// <summary>LOCK付加文字(UPDLOCK)</summary>
	public string lock1_s = string.Empty;

	/// <summary>システム日付（８桁）</summary>
	public string now_date_s = string.Empty;

	/// <summary>システム時刻＋日付（ＤＢ固有型）</summary>
	public string now0_s = string.Empty;

	/// <summary>システム日付</summary>
	public string now8_s = string.Empty;

	/// <summary>システム日時</summary>
	public string now17_s = string.Empty;

	/// <summary>+ || CONCAT 等</summary>
	public string c_s = string.Empty;

	/// <summary>CONCAT</summary>
	public string cl_s = string.Empty;

	/// <summary>CONCAT</summary>
	public string cr_s = string.Empty;

	/// <summary>LOCK付加文字(UPDATE) / ORCLは(' FOR UPDATE')</summary>
	public string lock2_s = string.Empty;

	/// <summary>＠等の変数宣言先頭文字</summary>
	public string v_s = string.Empty;

	/// <summary>, / ; (SELECT┼┼が),(TBL┼┼┼が;になる)</summary>
	public string ec_s = string.Empty;

	/// <summary>システム時刻の年月</summary>
	public string sql_yyyymm_s = string.Empty;

	/// <summary>DATETIME型</summary>
	public string sql_datetime_s = string.Empty;

	/// <summary>NULLの文字列</summary>
	public string sql_null_s = string.Empty;

	/// <summary>プロシージャ最後に付与する文字列('END;',' --;',' ;',' END;')</summary>
	public string end_s = string.Empty;

	/// <summary>DATALENGTH / LENGTH</summary>
	public string sql_length_s = string.Empty;

	/// <summary>管理者ユーザー名</summary>
	public string admin_s = string.Empty;

	/// <summary>ix_s</summary>
	public string ix_s = string.Empty;

	/// <summary>found_s</summary>
	public string found_s = string.Empty;

	/// <summary>not_found_s</summary>
	public string not_found_s = string.Empty;

	/// <summary>N / 空文字</summary>
	public string n_s = string.Empty;

	/// <summary>MAX(FIELD) FROM TABLE system表参照権限</summary>
	public string grant_add_s = string.Empty;

	/// <summary>NCHAR</summary>
	public string sql_nchar_s = string.Empty;

	/// <summary>NVARCHAR</summary>
	public string sql_nvarchar_s = string.Empty;

	/// <summary>VARCHAR</summary>
	public string sql_varchar_s = string.Empty;

	/// <summary>ＯＲＣＬ ＸＥ判定用</summary>
	public string oracle_s = string.Empty;

	/// <summary>REPEAT関数相当</summary>
	public string repeat_s = string.Empty;

	/// <summary>_ / :</summary>
	public string user_sep_s = "_";

	/// <summary>検査用9.型の文字</summary>
	public readonly string CHECK1_TYPE_S = "CHAR,NCHAR,DECIMAL,INT,FLOAT,VARCHAR,NVARCHAR,DATETIME,DATE";

	/// <summary>RD UNIT 名</summary>
	public string rd_data_s = string.Empty;

	/// <summary>RD UNIT 名</summary>
	public string rd_index_s = string.Empty;

	/// <summary>ユーザーＤＢ名取得</summary>
	public string db_s(string _pmx_si, string real_test_si, string inp_out_si, string permission_si, string part_si, string db_si)
	{
		// _pmx_si ;ユーザー
		// real_test_si ;REAL / TEST
		// inp_out_si ;INP / OUT
		// permission_si ;ユーザーＤＢの権限
		// part_si ;データ分割"_W" / ""
		// return ;ユーザーＤ－タベース名
		return (_pmx_si[2] != 'M' ? (!("REAL" == real_test_si) ? w_test1_s : w_real1_s) + (!("O" == db_si) && !("H" == db_si) ? !("F" == db_si) ? string.Empty : "W" : inp_out_si.Substring(0, 1)) + user_sep_s + (!("L" == db_si) ? permission_si : permission_si.ToLower()) + (!("REAL" == real_test_si) ? w_test2_s : w_real2_s) : (!("REAL" == real_test_si) ? m_test1_s : m_real1_s) + (!("O" == db_si) && !("H" == db_si) ? !("F" == db_si) ? string.Empty : "M" : "D") + user_sep_s + (!("L" == db_si) ? permission_si : permission_si.ToLower()) + (!("REAL" == real_test_si) ? m_test2_s : m_real2_s)) + (3 >= _pmx_si.Length || _pmx_si[3] != 'X' ? permission_si + (_pmx_si[1] != '_' ? part_si : string.Empty) + (_pmx_si[2] != 'M' ? inp_out_si.Substring(0, 1) : string.Empty) : string.Empty);
	}

	/// <summary>DB別固定値設定</summary>
	public int set_b(string db_si, string system_si, string db_soft_si)
	{
		// These eight fields are reset on every call before the kind branches. An unrecognised
		// db_si changes only these and still returns 0.
		from_dual_s = string.Empty;
		v_s = "V_";
		e_s = ";";
		d_s = "D";
		ix_s = string.Empty;
		sql_length_s = "LENGTH";
		grant_add_s = string.Empty;
		oracle_s = string.Empty; // not ORACLE

		// This branch uses GETDATE, CONVERT, UPDLOCK and ".DBO." schema parts. found_s and
		// not_found_s are set only here, so they keep their values when set_b later runs for
		// another kind.
		if ("M" == db_si)
		{
			// Overrides the "D" default set just above.
			d_s = "@";
			m_real1_s = "I_" + system_si + "_R_M";
			m_real2_s = ".DBO.";
			m_test1_s = "I_" + system_si + "_T_M";
			m_test2_s = ".DBO.";
			w_real1_s = "I_" + system_si + "_R_W";
			w_real2_s = ".DBO.";
			w_test1_s = "I_" + system_si + "_T_W";
			w_test2_s = ".DBO.";
			link_s = ".";
			c_s = "+";
			end_s = string.Empty;
			ec_s = ",";
			cursor1_s = "DECLARE";
			cursor2_s = "CURSOR FOR";
			set1_s = "SELECT";
			set2_s = "=";
			// now8_s yields yyyymmdd through CONVERT style 112. now17_s strips '-', ':', '.' and '
			// ' from the 23-character style 121 text, leaving 17 digits: 8 for the date, 6 for the
			// time and 3 for milliseconds.
			now_date_s = now0_s = "GETDATE()";
			now8_s = "CONVERT(CHAR(8),GETDATE(),112)";
			now17_s = "REPLACE(REPLACE(REPLACE(REPLACE(CONVERT(CHAR(23),GETDATE(),121),'-',''),':',''),'.',''),' ','')";
			substr_s = "SUBSTRING";
			lock1_s = "(UPDLOCK)";
			lock2_s = string.Empty;
			sql_yyyymm_s = "CONVERT(CHAR(6),GETDATE(),112)";
			sql_datetime_s = "DATETIME";
			sql_null_s = "NULL";
			sql_nchar_s = "NCHAR";
			sql_nvarchar_s = "NVARCHAR";
			sql_varchar_s = "VARCHAR";
			admin_s = "SA";
			found_s = "M2714";
			not_found_s = "M208";
			// Only a db_soft_si beginning with "M2000" skips the extra grant.
			if (!db_soft_si.StartsWith("M2000"))
			{
				grant_add_s = "VIEW DEFINITION,";
			}
			// These override defaults from the top of the method, so they must stay after those
			// lines.
			sql_length_s = "DATALENGTH";
			v_s = "@";
			e_s = string.Empty;
			n_s = "N";
			repeat_s = "REPLICATE";
		}
		else
		{
			// MS以外
			if ("O" == db_si)
			{
				// Prefixes carry no M/W letter, so the m_ and w_ parts are identical. db_s adds
				// "D" or the input/output letter for this kind.
				m_real1_s = "I_" + system_si + "_R_";
				m_real2_s = ".";
				m_test1_s = "I_" + system_si + "_T_";
				m_test2_s = ".";
				w_real1_s = "I_" + system_si + "_R_";
				w_real2_s = ".";
				w_test1_s = "I_" + system_si + "_T_";
				w_test2_s = ".";
				link_s = "..";
				c_s = "||";
				end_s = ";";
				ec_s = ";";
				cursor1_s = "CURSOR";
				cursor2_s = "IS";
				set1_s = string.Empty;
				set2_s = ":=";
				from_dual_s = "FROM DUAL";
				now_date_s = now0_s = "SYSDATE";
				now8_s = "TO_CHAR(SYSDATE,'YYYYMMDD')";
				// The format gives 14 digits, and "000" pads the value to 17 characters.
				now17_s = "TO_CHAR(SYSDATE,'YYYYMMDDHH24MISS')||'000'";
				substr_s = "SUBSTR";
				lock1_s = string.Empty;
				lock2_s = " FOR UPDATE";
				sql_yyyymm_s = "TO_CHAR(SYSDATE,'YYYYMM')";
				sql_datetime_s = "TIMESTAMP";
				sql_null_s = "NULL";
				sql_nchar_s = "NCHAR";
				sql_nvarchar_s = "NVARCHAR2";
				sql_varchar_s = "VARCHAR2";
				admin_s = "SYSTEM";
				n_s = "N";
				// Only the suffix of db_soft_si matters: "EX" gives "xe", anything else "orcl".
				// The other kinds leave the empty default.
				oracle_s = !db_soft_si.EndsWith("EX") ? "orcl" : "xe";
				repeat_s = "LPAD";
			}
			else if ("I" == db_si)
			{
				// Only this kind sets ix_s, and only this kind leaves link_s empty.
				ix_s = "ix";
				m_real1_s = "I_" + system_si + "_R_M";
				m_real2_s = ".";
				m_test1_s = "I_" + system_si + "_T_M";
				m_test2_s = ".";
				w_real1_s = "I_" + system_si + "_R_W";
				w_real2_s = ".";
				w_test1_s = "I_" + system_si + "_T_W";
				w_test2_s = ".";
				link_s = string.Empty;
				c_s = "||";
				end_s = ";";
				ec_s = ";";
				cursor1_s = "CURSOR";
				cursor2_s = "IS";
				set1_s = string.Empty;
				set2_s = ":=";
				set1_s = string.Empty;
				set2_s = ":=";
				from_dual_s = "FROM SYSIBM.SYSDUMMY1";
				now_date_s = "CURRENT DATE";
				// In this kind now_date_s is a date while now0_s is a timestamp.
				now0_s = "CURRENT TIMESTAMP";
				now8_s = "REPLACE(CHAR(CURRENT DATE),'-','')";
				now17_s = "CAST(REPLACE(REPLACE(CHAR(CURRENT TIMESTAMP),'-',''),'.','') AS CHAR(17))";
				substr_s = "SUBSTR";
				lock1_s = string.Empty;
				lock2_s = " FOR UPDATE WITH RS";
				// Built from now8_s, so that assignment must come first.
				sql_yyyymm_s = "CAST(" + now8_s + " AS CHAR(6))";
				sql_datetime_s = "TIMESTAMP";
				// Unlike "M" and "O", sql_null_s and n_s are empty here.
				sql_null_s = string.Empty;
				sql_nchar_s = "CHAR";
				sql_nvarchar_s = "VARCHAR";
				sql_varchar_s = "VARCHAR";
				admin_s = "DB2ADMIN";
				n_s = string.Empty;
				repeat_s = "REPEAT";
			}
			else if ("P" == db_si)
			{
				m_real1_s = "I_" + system_si + "_R_M";
				m_real2_s = ".";
				m_test1_s = "I_" + system_si + "_T_M";
				m_test2_s = ".";
				w_real1_s = "I_" + system_si + "_R_W";
				w_real2_s = ".";
				w_test1_s = "I_" + system_si + "_T_W";
				w_test2_s = ".";
				// link_s is "..." for P and L, ".." for O, F and H, "." for M, and empty for I.
				link_s = "...";
				c_s = "||";
				end_s = ";";
				ec_s = ";";
				cursor1_s = "CURSOR";
				cursor2_s = "IS";
				set1_s = string.Empty;
				set2_s = ":=";
				now_date_s = "CURRENT_DATE";
				now0_s = "NOW()";
				now8_s = "REPLACE(CAST(NOW() AS CHAR(10)),'-','')";
				now17_s = "REPLACE(REPLACE(REPLACE(REPLACE(CAST(NOW() AS CHAR(23)),'-',''),':',''),'.',''),' ','')";
				substr_s = "SUBSTR";
				lock1_s = string.Empty;
				lock2_s = " FOR UPDATE";
				sql_yyyymm_s = "REPLACE(CAST(NOW() AS CHAR(7)),'-','')";
				sql_datetime_s = "TIMESTAMP";
				sql_null_s = string.Empty;
				sql_nchar_s = "CHAR";
				sql_nvarchar_s = "VARCHAR";
				sql_varchar_s = "VARCHAR";
				admin_s = "postgres";
				n_s = string.Empty;
				repeat_s = "REPEAT";
			}
			else if ("L" == db_si)
			{
				// Prefixes are lowercased. System "Ab" gives "i_ab_r_m".
				m_real1_s = ("I_" + system_si + "_R_M").ToLower();
				m_real2_s = ".";
				m_test1_s = ("I_" + system_si + "_T_M").ToLower();
				m_test2_s = ".";
				w_real1_s = ("I_" + system_si + "_R_W").ToLower();
				w_real2_s = ".";
				w_test1_s = ("I_" + system_si + "_T_W").ToLower();
				w_test2_s = ".";
				link_s = "...";
				cl_s = "CONCAT(";
				// c_s is a comma, so concatenation only works wrapped as cl_s + a + c_s + b +
				// cr_s, which gives CONCAT(a,b).
				c_s = ",";
				cr_s = ")";
				end_s = ";";
				ec_s = ";";
				cursor1_s = "CURSOR";
				cursor2_s = "IS";
				set1_s = string.Empty;
				set2_s = ":=";
				now_date_s = "CURRENT_DATE";
				now0_s = "CURRENT_TIMESTAMP";
				now8_s = "LEFT(REPLACE(CURRENT_TIMESTAMP,'-',''),8)";
				// Pads with "000" before LEFT(…,17), so a 14-digit value still yields 17
				// characters.
				now17_s = "LEFT(CONCAT(REPLACE(REPLACE(REPLACE(REPLACE(CURRENT_TIMESTAMP,'-',''),':',''),'.',''),' ',''),'000'),17)";
				substr_s = "SUBSTRING";
				lock1_s = string.Empty;
				lock2_s = " FOR UPDATE";
				sql_yyyymm_s = "LEFT(REPLACE(CURRENT_TIMESTAMP,'-',''),6)";
				sql_datetime_s = "TIMESTAMP";
				sql_null_s = string.Empty;
				sql_nchar_s = "CHAR";
				sql_nvarchar_s = "VARCHAR";
				sql_varchar_s = "VARCHAR";
				admin_s = "I_ROOT";
				n_s = string.Empty;
				repeat_s = "REPEAT";
			}
			else if ("F" == db_si)
			{
				// No underscores and no M/W letter. System "AB" gives "IABR" for REAL and "IABT"
				// for TEST in both the m_ and w_ parts, and db_s adds "M" or "W" for this kind.
				m_real1_s = "I" + system_si + "R";
				m_real2_s = ".";
				m_test1_s = "I" + system_si + "T";
				m_test2_s = ".";
				w_real1_s = "I" + system_si + "R";
				w_real2_s = ".";
				w_test1_s = "I" + system_si + "T";
				w_test2_s = ".";
				link_s = "..";
				c_s = "||";
				end_s = ";";
				ec_s = ";";
				cursor1_s = "CURSOR";
				cursor2_s = "IS";
				set1_s = string.Empty;
				set2_s = ":=";
				from_dual_s = "FROM RDBII_SYSTEM.RDBII_ASSISTTABLE";
				now_date_s = "CURRENT_DATE";
				now0_s = "CURRENT_DATE";
				now8_s = "LEFT(REPLACE(NOW(),'-',''),8)";
				now17_s = "LEFT(REPLACE(REPLACE(REPLACE(REPLACE(NOW(),'-',''),':',''),'.',''),' ',''),17)";
				substr_s = "SUBSTR";
				lock1_s = string.Empty;
				lock2_s = " FOR UPDATE";
				sql_yyyymm_s = "LEFT(REPLACE(CURRENT_DATE,'-',''),6)";
				sql_datetime_s = "TIMESTAMP";
				sql_null_s = "NULL";
				sql_nchar_s = "CHAR";
				sql_nvarchar_s = "VARCHAR";
				sql_varchar_s = "VARCHAR";
				// Null when USERNAME is not set in the environment.
				admin_s = Environment.GetEnvironmentVariable("USERNAME");
				n_s = string.Empty;
				repeat_s = "LPAD";
				// Emptied here and in H, and not reset at the top of the method, so it stays empty
				// for later calls with other kinds.
				user_sep_s = string.Empty;
			}
			else if ("H" == db_si)
			{
				// Same name pattern as F. rd_data_s and rd_index_s are set only in this branch.
				m_real1_s = "I" + system_si + "R";
				m_real2_s = ".";
				m_test1_s = "I" + system_si + "T";
				m_test2_s = ".";
				w_real1_s = "I" + system_si + "R";
				w_real2_s = ".";
				w_test1_s = "I" + system_si + "T";
				w_test2_s = ".";
				link_s = "..";
				c_s = "||";
				end_s = ";";
				ec_s = ";";
				cursor1_s = "CURSOR";
				cursor2_s = "IS";
				set1_s = string.Empty;
				set2_s = ":=";
				from_dual_s = "FROM I*DZZZZ.ZZZZZZ_DUAL_TABLE";
				now_date_s = now0_s = "CURRENT_DATE";
				now8_s = "REPLACE(CAST(CURRENT_DATE AS CHAR(10)),'-','')";
				now17_s = "REPLACE(REPLACE(REPLACE(CAST(CURRENT_TIMESTAMP AS CHAR(20)),'-',''),':',''),' ','')||'000'";
				substr_s = "SUBSTR";
				lock1_s = string.Empty;
				lock2_s = " FOR UPDATE";
				// Takes the first six characters of now8_s, so now8_s must be assigned above.
				sql_yyyymm_s = "SUBSTR(" + now8_s + ",1,6)";
				sql_datetime_s = "TIMESTAMP";
				sql_null_s = "NULL";
				sql_nchar_s = "MCHAR";
				sql_nvarchar_s = "MVARCHAR";
				sql_varchar_s = "VARCHAR";
				admin_s = "root";
				n_s = string.Empty;
				repeat_s = "LPAD";
				user_sep_s = string.Empty;
				rd_data_s = " IN(RDDATA10)";
				rd_index_s = " IN(RDINDX10)";
			}
		}
		// The result is always 0.
		return 0;
	}
}
