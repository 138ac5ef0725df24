/*
 * Starts a job from command-line arguments and returns false with err_s set on any failure. It
 * checks the arguments and reads a tab-separated settings file whose first eleven items fill
 * shared fields. It then queries the job's menu row and its program lines. From these it sets
 * program_c, which is 'M' for a menu, 'F' for a .CFG setup file, 'T' for a script, and blank
 * otherwise. It also flags a CGI call. Finally it calls program_n's read_etc_b, fetch_b and
 * program_jump_b, in that order.
 */
using System;
using System.IO;

/// <summary>Z_L:共通情報ｸﾗｽ(続き)  起動(start_b)</summary>
public partial class z_l
{
	/// <summary>start_b():起動  引数 0:設定ﾌｧｲﾙ(&lt;server&gt;_&lt;system&gt;.I、設定は.CFG、名前だけはBINから) 1:業務(10字) 2:REAL|TEST 3..:_EXE_PARAMETERn  false:err_s</summary>
	public bool start_b(string[] arg_sxi)
	{
		string s;
		string[] x_sx;

		// The job code must be exactly 10 characters, because the menu lookup splits it at
		// positions 0-4, 4-6, 6-8 and 8-10.
		if (2 > arg_sxi.Length || 10 != arg_sxi[1].Length)
		{
			err_s = "ARGUMENT(<server>_<system>.I JOB [REAL|TEST] [PARAMETER..]) is not right";
			return false;
		}
		exe_option_s = arg_sxi[0];
		// A bare file name, one with no '/' or '\', is looked up in the server's BIN directory. A
		// path is used as given.
		s = -1 == exe_option_s.IndexOfAny(new char[] { '/', '\\' }) ? server_file_path_s() + DIR_S + "BIN" + DIR_S + exe_option_s : exe_option_s;
		try
		{
			// Trailing line ends are trimmed so the last item carries no newline.
			x_sx = File.ReadAllText(s).TrimEnd('\r', '\n').Split('\t');
		}
		catch (Exception ex)
		{
			err_s = "\"" + s + "\" " + ex.Message;
			return false;
		}
		if (11 > x_sx.Length)
		{
			err_s = "\"" + s + "\" is not right(11 items)";
			return false;
		}
		lang_s = lang_system_s = x_sx[0];
		server_name_s = x_sx[1];
		system_s = x_sx[2];
		setup_s = x_sx[4];
		instance_s = x_sx[5];
		system_name_s = x_sx[6];
		password_real_s = x_sx[7];
		password_test_s = x_sx[8];
		password_link_s = x_sx[9];
		password_l.pwd32_s = x_sx[10];
		set_db_soft_v(x_sx[3]);
		job_s = arg_sxi[1].ToUpper();
		// The third argument is optional. Anything other than TEST, in any case, gives REAL.
		test_s = real_test_s = 2 < arg_sxi.Length && "TEST" == arg_sxi[2].ToUpper() ? "TEST" : "REAL";
		// Arguments from index 3 onward become parameter_sx. With three or fewer arguments it is
		// empty.
		parameter_sx = new string[Math.Max(0, arg_sxi.Length - 3)];
		if (0 < parameter_sx.Length) Array.Copy(arg_sxi, 3, parameter_sx, 0, parameter_sx.Length);
		// A job code ending in "00" is a menu. For example, ABCD010200 gives 'M'.
		program_c = "00" == job_s.Substring(8, 2) ? 'M' : ' ';
		menu_permission_s = job_s.Substring(0, 4);
		if (0 != sql_n.sql_dbo_zzzz("SELECT ZZZZZZ_MENU,ZZZZZZ_SECURITY,ZZZZZZ_PERMISSION FROM " + sql_n.m_real_dbo_zzzzzz_s() + "_I_MENU_TABLE WHERE ZZZZZZ_MENU0=" + sql_char_s(job_s.Substring(0, 4))
			+ " AND ZZZZZZ_MENU1=" + sql_char_s(job_s.Substring(4, 2)) + " AND ZZZZZZ_MENU2=" + sql_char_s(job_s.Substring(6, 2)) + " AND ZZZZZZ_MENU3=" + sql_char_s(job_s.Substring(8, 2))
			+ " AND ZZZZZZ_LANG=" + sql_char_s(lang_s) + " AND Z_CANCEL=' '")) return false;
		// With no matching row, permission stays the first four job characters.
		if (3 <= sql_n.sql_a.Count)
		{
			job_name_s = ((string)sql_n.sql_a[0]).Trim();
			// ﾒﾆｭｰの見出し[title_s]はその行の名前
			if ('M' == program_c) title_s = job_name_s;
			menu_security_s = ((string)sql_n.sql_a[1]).Trim();
			if ("" != ((string)sql_n.sql_a[2]).Trim()) menu_permission_s = ((string)sql_n.sql_a[2]).Trim();
		}
		// Cleared so these rows don't mix with the next query's rows.
		sql_n.sql_a.Clear();
		if (0 != sql_n.sql_dbo_zzzz(program_a, "SELECT '0'," + db_n.substr_s + "(ZZZZZZ_KEY2,26,5),ZZZZZZ_ETC FROM " + sql_n.m_real_dbo_zzzzzz_s() + "_ETC_TABLE WHERE ZZZZZZ_KEY1='ZZZZZZ_PROGRAM'"
			+ " AND RTRIM(" + db_n.substr_s + "(ZZZZZZ_KEY2,1,25))=" + sql_char_s(job_s) + " AND Z_CANCEL=' ' ORDER BY 2")) return false;
		if (0 == program_a.Count)
		{
			err_s = "REAL ZZZZZZ_ETC_TABLE(ZZZZZZ_PROGRAM)\"" + job_s + "\" is not found";
			return false;
		}
		program_name_a.Add(job_s);
		program_a_max = program_a.Count;
		// 'F':設定ﾌｧｲﾙが<server>_<system>.CFG(設定中 sw_setup=1、WRITE_SYSTEMが.Iを書く)  'T':台本の1行目が区分の行"="(fetch_bはBEGINから読む)
		if (s.ToUpper().EndsWith(".CFG"))
		{
			sw_setup = 1;
			if ('M' != program_c) program_c = 'F';
		}
		else if ('M' != program_c && ((string)program_a[2]).Trim().StartsWith("="))
			program_c = 'T';
		// Webｻｰﾊﾞ(GATEWAY_INTERFACE)からの'T'はCGI:cgi_info_sはQUERY_STRING、_BEGIN,_JOB,_ENDはその中の業務の前,業務,後
		if ('T' == program_c && null != Environment.GetEnvironmentVariable("GATEWAY_INTERFACE"))
		{
			sw_cgi = 1;
			cgi_info_s = Environment.GetEnvironmentVariable("QUERY_STRING") ?? "";
			// QUERY_STRING is split around the first occurrence of the job code. If the code is
			// absent, the whole string becomes the begin part.
			int i = cgi_info_s.IndexOf(job_s);
			cgi_info_begin_s = -1 == i ? cgi_info_s : cgi_info_s.Substring(0, i);
			cgi_info_job_s = -1 == i ? "" : job_s;
			cgi_info_end_s = -1 == i ? "" : cgi_info_s.Substring(i + job_s.Length);
		}
		if (!program_n.read_etc_b()) return false;
		if (!program_n.fetch_b())
		{
			err_s += " " + err2_s;
			return false;
		}
		program_n.program_jump_b();
		return true;
	}
}
