using System;
using System.Collections;
using System.Text;

/// <summary>Z_L:共通情報ｸﾗｽ (the context every part reaches as z_n)</summary>
public partial class z_l
{
	/// <summary>DIR_S:ﾊﾟｽ区切り  OS_S:"U" Unix "W" Windows</summary>
	public readonly string DIR_S = System.IO.Path.DirectorySeparatorChar.ToString();
	public readonly string OS_S = (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX) ? "U" : "W";
	/// <summary>COMMIT:transaction(COMMIT)で確定</summary>
	public readonly int COMMIT = 0;

	public string err_s = "", err2_s = "", err3_s = "";
	public string db_s = "", db_error_s = "", db_i_error_s = "", sql_s = "";
	public string server_name_s = "", system_s = "", instance_s = "", path_s = ".";
	public string sw_trace_s = "0";
	public int db_cancel = -1, db_record_cnt = 0, db_column_cnt = 0, db_affected_cnt = 0, sql_limit = 0;
	public int timeout_connect = 15, timeout_sql = 30, sw_cgi = 0;

	public db_l db_n = new db_l();
	/// <summary>sc_n:主画面</summary>
	public sc_l sc_n;

	/// <summary>datetime_s():日時を"yyyyMMddHHmmssfff"に</summary>
	public string datetime_s(DateTime dt_ti, int sw_ii)
	{
		return dt_ti.ToString("yyyyMMddHHmmssfff");
	}
	/// <summary>Encoding_n():文字ｺｰﾄﾞ名("":既定)からEncoding、誤りはnull</summary>
	public Encoding Encoding_n(string name_si)
	{
		if ("" == name_si) return Encoding.Default;
		try { return Encoding.GetEncoding(name_si); }
		catch (Exception ex) { err_s = "ENCODING{" + name_si + "} is not right (" + ex.Message + ")"; return null; }
	}
	public bool equal_b(string s_si, params string[] v_sxi) { return -1 != Array.IndexOf(v_sxi, s_si); }
	public bool equal_b(char c_ci, params char[] v_cxi) { return -1 != Array.IndexOf(v_cxi, c_ci); }
	public bool equal_b(int i_ii, params int[] v_ixi) { return -1 != Array.IndexOf(v_ixi, i_ii); }
	/// <summary>sql_char_s():SQL文字定数</summary>
	public string sql_char_s(string s_si) { return "'" + s_si.Replace("'", "''") + "'"; }
	/// <summary>csv_out_s():ﾌｧｲﾙ出力の1項目(.CSVは","区切りで囲む、他はTAB)</summary>
	public string csv_out_s(ref string sep_so, string s_si, string file_si)
	{
		if (!file_si.ToUpper().EndsWith(".CSV")) { sep_so = "\t"; return s_si; }
		sep_so = ",";
		if (-1 == s_si.IndexOfAny(new char[] { ',', '"', '\r', '\n' })) return s_si;
		return "\"" + s_si.Replace("\"", "\"\"") + "\"";
	}
	/// <summary>trace_v():ﾄﾚｰｽ(0:sw_trace_s="1"の時 1:誤り)</summary>
	public void trace_v(int level_ii, string s_si)
	{
		if (0 < level_ii || "1" == sw_trace_s) Console.Error.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + s_si);
	}
}
