/*
 * Shared context that the other parts reach as z_n. It holds platform settings, database
 * connection and SQL state, error text and links to the database, SQL, program and screen objects.
 * Small helpers format dates, quote SQL and CSV values, parse integers, classify SQL types,
 * measure display width and expand password placeholders. Encoding_n and to_int_b report failure
 * by filling err_s rather than throwing, so callers check the return value and then read err_s.
 */
using System;
using System.Collections;
using System.Text;

/// <summary>Z_L:共通情報ｸﾗｽ (the context every part reaches as z_n)</summary>
public partial class z_l
{
	/// <summary>DIR_S:ﾊﾟｽ区切り  OS_S:"U" Unix "W" Windows</summary>
	public readonly string DIR_S = System.IO.Path.DirectorySeparatorChar.ToString();
	/// <summary>
	/// Unix and MacOSX platform IDs give "U"; every other platform gives "W".
	/// </summary>
	public readonly string OS_S = (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX) ? "U" : "W";
	/// <summary>COMMIT:transaction(COMMIT)で確定</summary>
	public readonly int COMMIT = 0;

	public string err_s = "", err2_s = "", err3_s = "";
	public string db_s = "", db_error_s = "", db_i_error_s = "", sql_s = "";
	public string server_name_s = "", system_s = "", instance_s = "", path_s = ".";
	public string sw_trace_s = "0";
	public string lang_s = "", lang_system_s = "", test_s = "REAL", real_test_s = "REAL", password_real_s = "", password_test_s = "";
	/// <summary>date_ymd_s:日付の並び("Y","M","D") date_sep_s:日付区切り</summary>
	public string date_ymd_s = "Y", date_sep_s = "-";
	/// <summary>TYPE1_NCHAR_S:全角(NCHAR)入力のTYPE1</summary>
	public readonly string TYPE1_NCHAR_S = "/";
	public int db_cancel = -1, db_record_cnt = 0, db_column_cnt = 0, db_affected_cnt = 0, sql_limit = 0;
	public int timeout_connect = 15, timeout_sql = 30, sw_cgi = 0;

	public db_l db_n = new db_l();
	public sql_l sql_n;
	/// <summary>program_n:実行中のﾌﾟﾛｸﾞﾗﾑ</summary>
	public program_l program_n;
	/// <summary>sc_n:主画面</summary>
	public sc_l sc_n;

	/// <summary>datetime_s():日時を"yyyyMMddHHmmssfff"に</summary>
	public string datetime_s(DateTime dt_ti, int sw_ii)
	{
		// The invariant culture keeps the output at 17 digits, the same width as the CHAR(17)
		// Z_CHANGE and Z_ADD columns in z_create_s.
		return dt_ti.ToString("yyyyMMddHHmmssfff", System.Globalization.CultureInfo.InvariantCulture);
	}
	/// <summary>Encoding_n():文字ｺｰﾄﾞ名("":既定)からEncoding、誤りはnull</summary>
	public Encoding Encoding_n(string name_si)
	{
		// An empty name gives Encoding.Default; an unknown name returns null and leaves the reason
		// in err_s.
		if ("" == name_si) return Encoding.Default;
		try { return Encoding.GetEncoding(name_si); }
		catch (Exception ex) { err_s = "ENCODING{" + name_si + "} is not right (" + ex.Message + ")"; return null; }
	}
	/// <summary>
	/// True when the value equals any listed value; an empty list gives false.
	/// </summary>
	public bool equal_b(string s_si, params string[] v_sxi) { return -1 != Array.IndexOf(v_sxi, s_si); }
	public bool equal_b(char c_ci, params char[] v_cxi) { return -1 != Array.IndexOf(v_cxi, c_ci); }
	public bool equal_b(int i_ii, params int[] v_ixi) { return -1 != Array.IndexOf(v_ixi, i_ii); }
	/// <summary>sql_char_s():SQL文字定数</summary>
	public string sql_char_s(string s_si) { return "'" + s_si.Replace("'", "''") + "'"; }
	/// <summary>csv_out_s():ﾌｧｲﾙ出力の1項目(.CSVは","区切りで囲む、他はTAB)</summary>
	public string csv_out_s(ref string sep_so, string s_si, string file_si)
	{
		// The extension test ignores case; for non-.CSV files the value is returned unchanged and
		// the separator becomes TAB.
		if (!file_si.ToUpper().EndsWith(".CSV")) { sep_so = "\t"; return s_si; }
		sep_so = ",";
		// Quoting is added only when a comma, quote, CR or LF is present, and inner quotes are
		// doubled; for example a"b becomes "a""b".
		if (-1 == s_si.IndexOfAny(new char[] { ',', '"', '\r', '\n' })) return s_si;
		return "\"" + s_si.Replace("\"", "\"\"") + "\"";
	}
	/// <summary>trace_v():ﾄﾚｰｽ(0:sw_trace_s="1"の時 1:誤り)</summary>
	public void trace_v(int level_ii, string s_si)
	{
		// A positive level is always written; level 0 is written only when sw_trace_s is "1".
		// Output goes to standard error with a time prefix.
		if (0 < level_ii || "1" == sw_trace_s) Console.Error.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + s_si);
	}
	/// <summary>to_int_b():整数に('+':0以上 '0':1以上 '-':符号付)</summary>
	public bool to_int_b(ref int i_io, string s_si, char sw_ci)
	{
		int i;
		// '+' rejects negatives, '0' rejects negatives and zero, and '-' accepts any sign. For
		// example, " 5 " with '0' gives 5, while "0" with '0' fails with "is not digit or zero".
		// On failure i_io keeps its old value.
		if (!int.TryParse(s_si.Trim(), System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out i)
			|| ('-' != sw_ci && (0 > i || ('0' == sw_ci && 0 == i))))
		{ err_s = "\"" + s_si + "\" is not digit" + ('0' == sw_ci ? " or zero" : ""); return false; }
		i_io = i; return true;
	}
	/// <summary>type_s():SQL型の種類(" ":文字 "/":全角文字 "E":日時 "N":数値)</summary>
	public string type_s(string type_si)
	{
		// Matching ignores case, and any name not listed, INTEGER for example, falls through to
		// "N".
		switch (type_si.ToUpper())
		{
		case "CHAR": case "VARCHAR": case "VARCHAR2": return " ";
		case "NCHAR": case "NVARCHAR": case "NVARCHAR2": case "MCHAR": case "MVARCHAR": return "/";
		case "DATE": case "DATETIME": case "TIMESTAMP": return "E";
		default: return "N";
		}
	}
	/// <summary>form_length():表示幅(全角は2)</summary>
	public int form_length(string s_si) { int n = 0; foreach (char c in s_si) n += form_length(c); return n; }
	/// <summary>
	/// Characters below 0x100, halfwidth katakana (FF61–FF9F) and the low half of a surrogate pair
	/// count as 1; everything else counts as 2.
	/// </summary>
	public int form_length(char c_ci) { return (c_ci < 0x100 || (0xFF61 <= c_ci && c_ci <= 0xFF9F) || char.IsLowSurrogate(c_ci)) ? 1 : 2; }
	/// <summary>set_form_length_s():表示幅で切る</summary>
	public string set_form_length_s(string s_si, int width_ii)
	{
		int i = 0, n = 0;
		// Stops before the first character that would exceed the width; for example, "aあb" with
		// width 2 gives "a", because あ would bring the total to 3.
		for (; i < s_si.Length && n + form_length(s_si[i]) <= width_ii; i++) n += form_length(s_si[i]);
		return s_si.Substring(0, i);
	}
	/// <summary>sql_permission_s():SQL利用者の権限名</summary>
	public string sql_permission_s()
	{
		// A missing program or an empty permission name both give "ZZZZ".
		string s = null == program_n ? "" : program_n.sql_permission_s;
		return "" == s ? "ZZZZ" : s;
	}
	/// <summary>set_password_v():"_PASSWORD_REAL","_PASSWORD_TEST"をDBﾊﾟｽﾜｰﾄﾞに</summary>
	public void set_password_v(ref string s_sio)
	{
		// Each placeholder is replaced by what password_l.pwddb_s returns for the stored real or
		// test password.
		if (s_sio.Contains("_PASSWORD_REAL")) s_sio = s_sio.Replace("_PASSWORD_REAL", password_l.pwddb_s(password_real_s, "_PASSWORD_REAL", this, "OUT"));
		if (s_sio.Contains("_PASSWORD_TEST")) s_sio = s_sio.Replace("_PASSWORD_TEST", password_l.pwddb_s(password_test_s, "_PASSWORD_TEST", this, "OUT"));
	}
	/// <summary>check_and_s():LISTBOX/SECTIONの追加条件(CHECK63-66)</summary>
	public string check_and_s(string check_si, string c63_si, string c64_si, string c65_si, string c66_si)
	{
		string s = "";
		// For LISTBOX2 and SECTION2 checks, the c63 condition is dropped. Each non-blank condition
		// is trimmed and prefixed with AND, and all blank conditions give "".
		foreach (string c in new string[] { check_si.StartsWith("LISTBOX2") || check_si.StartsWith("SECTION2") ? "" : c63_si, c64_si, c65_si, c66_si })
			if ("" != c.Trim()) s += " AND " + c.Trim() + Environment.NewLine;
		return s;
	}
	/// <summary>z_create_s():Z_項目の定義</summary>
	public string z_create_s()
	{
		// Column definitions for appending to a CREATE TABLE; every column is NOT NULL with a
		// single-space default.
		return "Z_CANCEL CHAR(1) DEFAULT ' ' NOT NULL,Z_CANCEL_PERSON CHAR(20) DEFAULT ' ' NOT NULL,Z_CHANGE CHAR(17) DEFAULT ' ' NOT NULL,Z_CHANGE_PERSON CHAR(20) DEFAULT ' ' NOT NULL,"
			+ "Z_ADD CHAR(17) DEFAULT ' ' NOT NULL,Z_ADD_PERSON CHAR(20) DEFAULT ' ' NOT NULL,Z_LAST_COMPUTER CHAR(30) DEFAULT ' ' NOT NULL,Z_LAST_JOB CHAR(10) DEFAULT ' ' NOT NULL";
	}
}
