using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The screen as a user drives it: jobs from the schema through z_l.start_b (schema/localhost_ZZ.I, local PostgreSQL),
// keys through program_n.main_v as sc_l sends them, the screen read back from paint_list_n. The form needs X (Xvfb :99).
public class screen_tests
{
	static z_l z_new()
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"))) Environment.SetEnvironmentVariable("DISPLAY", ":99");
		z_l z_n = new z_l();
		new sc_l(z_n);
		return z_n;
	}
	internal static z_l start(string job_s, string real_test_s = "REAL", params string[] arg_sxi)
	{
		string d = AppDomain.CurrentDomain.BaseDirectory;
		while (null != d && !File.Exists(Path.Combine(d, "schema", "localhost_ZZ.I"))) d = Path.GetDirectoryName(d);
		z_l z_n = z_new();
		Assert.True(z_n.start_b(new[] { Path.Combine(d, "schema", "localhost_ZZ.I"), job_s, real_test_s }.Concat(arg_sxi).ToArray()), z_n.err_s);
		return z_n;
	}
	// a string is typed ('\t' Tab, '\n' Enter, '\b' Backspace, '\u001b' Esc), a Keys value is pressed
	internal static void keys(z_l z_n, params object[] keys_a)
	{
		foreach (object k in keys_a)
			if (k is Keys)
				z_n.program_n.main_v((Keys)k, false, 0);
			else
				foreach (char c in (string)k)
					if (-1 != "\t\n\b\u001b".IndexOf(c)) z_n.program_n.main_v('\t' == c ? Keys.Tab : '\n' == c ? Keys.Enter : '\b' == c ? Keys.Back : Keys.Escape, false, 0);
					else z_n.program_n.main_v((Keys)c, true, 0);
	}
	// screen line line_ii as painted: each text at its column, cut to its length
	internal static string screen(z_l z_n, int line_ii)
	{
		char[] l = new string(' ', 2 * z_n.X_MAX).ToCharArray();
		foreach (object p in (ArrayList)typeof(paint_list_l).GetField("a", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(z_n.program_n.paint_list_n))
		{
			Func<string, object> f = name_s => p.GetType().GetField(name_s).GetValue(p);
			string s = (string)f("text_s");
			if (line_ii != (int)f("line")) continue;
			if (0 < (int)f("length") && s.Length > (int)f("length")) s = s.Substring(0, (int)f("length"));
			s.CopyTo(0, l, (int)f("column") - 1, s.Length);
		}
		return new string(l).TrimEnd();
	}
	static string now_s(z_l z_n) { return ((data_l)z_n.program_n.now_a[z_n.program_n.now_cnt]).name_s; }
	internal static string v(z_l z_n, string name_s)
	{
		string s = ""; char c = ' ';
		return z_n.program_n.set_data_b(ref s, ref c, name_s) ? s : "!" + z_n.err_s;
	}

	[Fact]
	public void login_accepts_user1_and_counts_a_wrong_password()
	{
		z_l z_n = start("ABCD010101");
		Assert.Equal("PASSWORD", z_n.program_n.now_kind_s);
		keys(z_n, "USER1\tuser1-pw");
		Assert.Equal("    Person USER1      Password ********", screen(z_n, 2));
		keys(z_n, "\n");
		Assert.Equal(new[] { "SET", "USER1", "PERSON", "ABCD" }, new[] { z_n.program_n.now_kind_s, z_n.person_s, z_n.person_security_s, z_n.person_permission_s });
		Assert.StartsWith("Sample user", screen(z_n, 1));
		Assert.Equal("", screen(z_n, 2));

		// TESTER is no other test's: the wrong password is counted in ZZZZZZ_ERROR_COUNT and shown as n/5
		z_n = start("ABCD010101");
		string table_s = z_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_TABLE", where_s = " WHERE ZZZZZZ_PERSON=" + z_n.sql_char_s("TESTER");
		Func<string> count_s = () => { z_n.sql_n.sql_dbo_zzzz("SELECT ZZZZZZ_ERROR_COUNT FROM " + table_s + where_s); return (string)z_n.sql_n.sql_a[0]; };
		Action reset_v = () => Assert.Equal(0, z_n.sql_n.sql_dbo_zzzz("UPDATE " + table_s + " SET ZZZZZZ_ERROR_COUNT=0" + where_s));
		reset_v();
		try
		{
			keys(z_n, "TESTER\twrong-pw\n");
			Assert.Equal(new[] { "PASSWORD", "", "1" }, new[] { z_n.program_n.now_kind_s, ((data_l)z_n.security_a[1]).data_s, count_s() });
			Assert.Equal("    Person TESTER     Password" + new string(' ', 17) + "1/5", screen(z_n, 2));
		}
		finally { reset_v(); }
	}

	[Fact]
	public void group_security_lets_sales_in_until_its_end_date_and_samples_run_on_the_test_side()
	{
		// USER1 has no SECURITY_J row for ABCD010102: the SALES group's rows (SECURITY_G, SECURITY_G_J) let USER1 in
		z_l z_n = start("ABCD010102");
		keys(z_n, "USER1\tuser1-pw\n\n");
		Assert.Equal(new[] { "SET", "C0000001      Alpha Trading" }, new[] { z_n.program_n.now_kind_s, screen(z_n, 8).Substring(0, 27) });
		// a group row whose END date is past is shown and keeps the login
		string g_s = "UPDATE " + z_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_G_TABLE SET ZZZZZZ_END_DATE=";
		Assert.Equal(0, z_n.sql_n.sql_dbo_zzzz(g_s + "'20200101' WHERE ZZZZZZ_GROUP='SALES'"));
		try
		{
			z_n = start("ABCD010102");
			keys(z_n, "USER1\tuser1-pw\n");
			Assert.Equal("PASSWORD", z_n.program_n.now_kind_s);
			Assert.EndsWith("Group 2020-01-01", screen(z_n, 2));
		}
		finally { z_n.sql_n.sql_dbo_zzzz(g_s + "' ' WHERE ZZZZZZ_GROUP='SALES'"); }
		// on the TEST side a sample reads the TEST side's table (?_MX_ABCD?)
		z_n = start("ABCD010101", "TEST");
		keys(z_n, "USER1\tuser1-pw\n\n");
		Assert.Equal(new object[] { z_n.SW_OFF, "I_ZZ_T_M_ABCD.", "C0000001" }, new object[] { z_n.sw_err, v(z_n, "_MX_ABCD"), screen(z_n, 8).Substring(0, 8) });
	}

	[Fact]
	public void password_job_writes_the_new_password_only_when_the_old_one_matches()
	{
		// what password_b starts on the fifth wrong password or a passed limit
		z_l z_n = start("ZZZZ010121", "REAL", "ZZZZZZ_ARG_PERSON=TESTER");
		string table_s = z_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_TABLE", where_s = " WHERE ZZZZZZ_PERSON='TESTER'";
		Func<string> row_s = () => { z_n.sql_n.sql_dbo_zzzz("SELECT ZZZZZZ_PASSWORD,ZZZZZZ_ERROR_COUNT,ZZZZZZ_PASSWORD_LIMIT_DATE FROM " + table_s + where_s); return string.Join("|", z_n.sql_n.sql_a.ToArray()).Trim(); };
		Assert.Equal(0, z_n.sql_n.sql_dbo_zzzz("UPDATE " + table_s + " SET ZZZZZZ_ERROR_COUNT=5,ZZZZZZ_PASSWORD_LIMIT_DATE='20200101'" + where_s));
		try
		{
			Assert.Equal("Person       TESTER", screen(z_n, 4));
			keys(z_n, "wrong\nnew-pw\nnew-pw\n");
			Assert.Equal("Old password is wrong", screen(z_n, 2).Trim());
			keys(z_n, Keys.Home, "\b\b\b\b\btester-pw\n\n2\n");
			Assert.Equal(new[] { "New passwords differ", "7A60B9E9B31D689C|5|20200101" }, new[] { screen(z_n, 2).Trim(), row_s() });
			keys(z_n, "\b\n");
			Assert.Equal(new[] { "Result       Password changed", password_l.pwd_s("TESTER", "", "new-pw") + "|0|" }, new[] { screen(z_n, 8), row_s() });
		}
		finally { z_n.sql_n.sql_dbo_zzzz("UPDATE " + table_s + " SET ZZZZZZ_PASSWORD='7A60B9E9B31D689C',ZZZZZZ_ERROR_COUNT=0,ZZZZZZ_PASSWORD_LIMIT_DATE=' '" + where_s); }
	}

	[Fact]
	public void not_program_keys_type_move_and_enter_runs_the_field_section()
	{
		z_l z_n = z_new();
		z_n.db_s = "P"; z_n.db_n.set_b("P", "ZZ", ""); z_n.system_s = "ZZ"; z_n.server_name_s = "localhost"; z_n.lang_system_s = z_n.lang_s = "EN";
		z_n.password_real_s = "ACAE63B1C7454E74"; z_n.password_test_s = "0EDEC44622570AC7";
		z_n.job_s = "ABCD019901"; z_n.menu_security_s = "X";
		string[] lines_sx = { "PROGRAM=NOT", "DATA=A{5}{{SET{C=A+'!'};}}First", "DATA=B{3,0,+}{{IF{B>100} ERROR{Too big};}}Second", "DATA={O}C{10}Out" };
		for (int i = 0; i < lines_sx.Length; i++) z_n.program_a.AddRange(new[] { "0", (i * 10 + 10).ToString("D5"), lines_sx[i] });
		z_n.program_name_a.Add(z_n.job_s);
		z_n.program_a_max = z_n.program_a.Count;
		Assert.True(z_n.program_n.read_etc_b() && z_n.program_n.fetch_b(), z_n.err_s);
		program_l p = z_n.program_n;
		Assert.Equal("DATA A", p.now_kind_s + " " + now_s(z_n));
		// typing, the caret moved left, Enter: A's section sets C, the cursor goes on to B
		keys(z_n, "ac", Keys.Left, "b\n");
		Assert.Equal(new[] { "abc", "abc!", "B" }, new[] { v(z_n, "A"), v(z_n, "C"), now_s(z_n) });
		Assert.Equal(new[] { "First  abc", "Out    abc!" }, new[] { screen(z_n, 4), screen(z_n, 6) });
		// B takes 3 digits; its section refuses 123 in red and keeps the cursor there
		keys(z_n, "1x234\n");
		Assert.Equal(new[] { "123", "B", "Too big" }, new[] { v(z_n, "B"), now_s(z_n), screen(z_n, 2).Trim() });
		Assert.Equal(z_n.SW_OFF, z_n.sw_err);
		// Backspace, Shift+Tab back to A, Down to B, Enter at the last field ends the record and goes to the first
		keys(z_n, "\b\b\b50", Keys.Tab | Keys.Shift);
		Assert.Equal("A", now_s(z_n));
		keys(z_n, Keys.Down, "\n");
		Assert.Equal(new[] { "50", "A", "Second  50", "" }, new[] { v(z_n, "B"), now_s(z_n), screen(z_n, 5), screen(z_n, 2) });
	}

	[Fact]
	public void menu_job_shows_its_lines_and_a_number_starts_that_job()
	{
		z_l z_n = start("ABCD010100");
		program_l p = z_n.program_n;
		Assert.Equal("M DATA CHOICE", z_n.program_c + " " + p.now_kind_s + " " + now_s(z_n));
		Assert.Equal("[Customer master]", screen(z_n, 1).Trim());
		Assert.Equal(new[] { "Sample system", "Customers", "Customer master", "  01  Customer input", "  02  Customer list" },
			new[] { screen(z_n, 4), screen(z_n, 5), screen(z_n, 6), screen(z_n, 7), screen(z_n, 8) });
		// a heading's number is no choice
		keys(z_n, "00\n");
		Assert.Equal("No such number on the menu", screen(z_n, 2).Trim());
		// 01 runs EXE_I with that line's job (here mono on a missing assembly instead of a second window)
		z_n.exe_path_s = Path.GetTempPath();
		z_n.exe_name_s = "screen_tests_none.exe";
		keys(z_n, "\b\b01\n");
		Assert.Equal(new[] { "ABCD010101", "", "" }, new[] { z_n.job_s.Substring(0, 4) + v(z_n, "WC1") + v(z_n, "WC2") + v(z_n, "WC3"), v(z_n, "CHOICE"), screen(z_n, 2) });
		Assert.Equal(z_n.SW_OFF, z_n.sw_err);
	}
}
