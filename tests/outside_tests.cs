using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

// Section commands that reach outside the database, run by section_l on a program as program_l runs it (z_l for db P,
// ADMIN (ZZZZ) logged in). Servers: stubs/server_stub.cs (requests of socket_l, SMTP sink) on the loopback address;
// the serial device is not here (its error path is); programs are shell scripts and this program (enterprise.exe).
public class outside_tests
{
	static z_l start() { return engine_tests.admin_z(dir_s("outt_")); }
	static string dir_s(string prefix_s) { string d = Path.Combine(Path.GetTempPath(), prefix_s + Path.GetRandomFileName()); Directory.CreateDirectory(d); return d; }
	static int run(z_l z_n, string script_s)
	{
		z_n.sw_err = z_n.SW_OFF;
		return new section_l(z_n).section("BEGIN", new data_l("SEC", "", "", z_n) { section1_s = script_s });
	}
	static void ok(z_l z_n, int rc) { Assert.True(0 == rc, z_n.err_s + " | " + z_n.err3_s); }
	static string v(z_l z_n, string name_s) { string s = ""; char c = ' '; return z_n.program_n.set_data_b(ref s, ref c, name_s) ? s : "!" + z_n.err_s; }
	// this program as built (the test runner may run a shadow copy of the assembly without its libraries)
	static string exe_s() { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "enterprise.exe"); }
	static string settings_s()
	{
		string d = AppDomain.CurrentDomain.BaseDirectory;
		while (null != d && !File.Exists(Path.Combine(d, "schema", "localhost_ZZ.I"))) d = Path.GetDirectoryName(d);
		return Path.Combine(d, "schema", "localhost_ZZ.I");
	}
	// ETC log rows MESSAGE wrote (text only), deleted when del_b
	static string[] log_sx(z_l z_n, string tag_s, bool del_b)
	{
		string w = " FROM " + z_n.sql_n.m_real_dbo_zzzzzz_s() + "_ETC_TABLE WHERE ZZZZZZ_KEY1='ZZZZZZ_LOG' AND ZZZZZZ_ETC LIKE " + z_n.sql_char_s("%" + tag_s + "%");
		ArrayList a = new ArrayList();
		Assert.True(0 == z_n.sql_n.sql_dbo_zzzz(a, "SELECT ZZZZZZ_ETC" + w), z_n.err_s);
		if (del_b) z_n.sql_n.sql_dbo_zzzz("DELETE" + w);
		return Array.ConvertAll(a.ToArray(), o => ((string)o).Trim());
	}
	// ends a program this test started (its command line holds tag_s) that is still running, e.g. showing a start error
	static void end_v(string tag_s)
	{
		foreach (Process p in Process.GetProcesses())
			try { if (File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains(tag_s)) p.Kill(); } catch (Exception) { }
	}
	static void sh_v(string file_s, string text_s)
	{
		File.WriteAllText(file_s, "#!/bin/sh\n" + text_s + "\n");
		Process.Start("chmod", "+x " + file_s).WaitForExit();
	}

	[Fact]
	public void server_put_get_bat_and_send_to_a_receiving_station()
	{
		string root_s = dir_s("outt_srv_");
		foreach (string d in new[] { "TMP", "BAT", "DATA" }) Directory.CreateDirectory(Path.Combine(root_s, d));
		File.WriteAllText(Path.Combine(root_s, "DATA", "price.csv"), "A,100\n");
		File.WriteAllText(Path.Combine(root_s, "BAT", "list.sh"), "echo \"$@\" in $(basename $(pwd)) > args.txt\n");
		using (server_stub srv_n = new server_stub(root_s, 0, 0))
		{
			z_l z_n = start(), y_n = start();
			foreach (z_l n in new[] { z_n, y_n }) z_n.set_name_data_b(n.fix_a, "ZZZZZZ_SERVER_PORT", "" + srv_n.port);
			y_n.computer_s = "OUTT_Y"; y_n.job_s = "ABCD010101";
			File.WriteAllText(Path.Combine(z_n.path_s, "up.txt"), "uploaded");
			ok(z_n, run(z_n, "SERVER_PUT{up.txt}; SERVER_GET{DATA}{price.csv}; SERVER_BAT{TMP}{list.sh a b}; SERVER_GET{TMP}{args.txt};"));
			Assert.Equal("uploaded", File.ReadAllText(Path.Combine(root_s, "TMP", "up.txt")));
			Assert.Equal("A,100\n", File.ReadAllText(Path.Combine(z_n.path_s, "price.csv")));
			Assert.Equal("a b in TMP\n", File.ReadAllText(Path.Combine(z_n.path_s, "args.txt")));
			// a failing request falls through to the next command; the path rules hold before any request
			ok(z_n, run(z_n, "SERVER_GET{TMP}{none.txt} SET{WCA=_ERROR};"));
			Assert.Contains("SERVER_GET", v(z_n, "WCA"));
			foreach (string[] c in new[] { new[] { "SERVER_GET{..}{x}", "\"..\" is found [..]" }, new[] { "SERVER_BAT{T M}{x}", "Space is found [T M]" },
				new[] { "SERVER_PUT{../up.txt}", "\"..\" is found [../up.txt]" }, new[] { "SEND{100}{}{x}", "SEND{100} Number" } })
			{
				Assert.Equal(1, run(z_n, c[0] + ";"));
				Assert.Equal(c[1], z_n.err_s);
			}
			z_n.program_c = 'T';
			Assert.Equal(1, run(z_n, "SERVER_PUT{up.txt};"));
			Assert.Equal("TIME JOB COMMAND \"SERVER_PUT\" is not right", z_n.err_s);
			z_n.program_c = ' ';
			// SEND{nn}{station}{text} reaches the station waiting (as its window does) with the sender's job and computer
			int rc = -1;
			string[] x_sx = null;
			Thread t = new Thread(() => rc = y_n.socket_n.receive(y_n, out x_sx));
			t.Start();
			ok(z_n, run(z_n, "SEND{7}{OUTT_Y}{stock low};"));
			Assert.True(t.Join(10000));
			// the waiting thread hands the fields on; the window's thread sets them when it presses Enter
			Assert.Equal(new object[] { 0, "" }, new object[] { rc, y_n.receive_sw_s });
			y_n.socket_n.receive_set_v(y_n, x_sx);
			ok(y_n, run(y_n, "RECEIVE_BEEP{}; SET{WCA=_RECEIVE_SW+'|'+_RECEIVE+'|'+_RECEIVE_JOB+'|'+_RECEIVE_PERSON+'|'+_RECEIVE_COMPUTER_NAME};"));
			Assert.Equal("07|stock low|ZZZZ010101|ADMIN|" + z_n.computer_s, v(y_n, "WCA"));
			Assert.Equal(2, y_n.sw_beep);
			// a program change cuts the wait
			t = new Thread(() => rc = y_n.socket_n.receive(y_n, out x_sx));
			t.Start();
			Thread.Sleep(500);
			y_n.program_list_n.add_last_v();
			Assert.True(t.Join(10000));
			Assert.Equal(2, rc);
		}
	}

	[Fact]
	public void serial_port_open_error_and_channel_rules()
	{
		z_l z_n = start();
		ok(z_n, run(z_n, "SERIALPORT1_OPEN{/dev/outt_none}{9600,N,8,1} SET{WCA=_ERROR};"));
		Assert.StartsWith("SERIALPORT{/dev/outt_none}{9600,N,8,1} ", v(z_n, "WCA"));
		ok(z_n, run(z_n, "SERIALPORT2_OPEN{/dev/outt_none}{fast} SET{WCB=_ERROR};"));
		Assert.StartsWith("SERIALPORT{/dev/outt_none}{fast} ", v(z_n, "WCB"));
		Assert.Equal(1, run(z_n, "SERIALPORT1_OPEN{/dev/outt_none}{9600};"));
		Assert.Equal("SERIALPORT1_OPEN USE", z_n.err_s);
		ok(z_n, run(z_n, "SERIALPORT1_CLOSE{}; SERIALPORT1_CLOSE{};"));
		Assert.Null(z_n.program_n.serialport1_n);
	}

	[Fact]
	public void smtp_sends_one_mail_a_recipient_to_the_server_of_the_settings()
	{
		using (server_stub srv_n = new server_stub(dir_s("outt_smtp_"), 0, 0))
		{
			z_l z_n = start();
			Assert.Equal(1, run(z_n, "SMTP{}{}{a@example.com}{b@example.com}{s}{t};"));
			Assert.Equal("\"@ZZZZZZ_SMTP_SERVER\" is not found", z_n.err_s);
			z_n.set_name_data_b(z_n.fix_a, "ZZZZZZ_SMTP_SERVER", "LocalHost");
			Assert.Equal(1, run(z_n, "SMTP{}{}{a@example.com}{b@example.com}{s}{t};"));
			Assert.Equal("\"@ZZZZZZ_SMTP_PORT\" is not found", z_n.err_s);
			z_n.set_name_data_b(z_n.fix_a, "ZZZZZZ_SMTP_PORT", "" + srv_n.smtp_port);
			ok(z_n, run(z_n, "SMTP{}{}{Ann@Example.com; bob@example.com;}{Desk@Example.com}{Daily}{3 customers}; SET{_REAL_TEST='TEST'}; SMTP{}{}{ann@example.com}{desk@example.com}{Daily}{again};"));
			Assert.Equal(3, srv_n.mails.Count);
			string[] m = srv_n.mails.ToArray();
			Assert.StartsWith("<desk@example.com>|<ann@example.com>|", m[0]);
			Assert.StartsWith("<desk@example.com>|<bob@example.com>|", m[1]);
			Assert.Contains("Subject: Daily\n", m[0]); Assert.Contains("\n3 customers\n", m[0]);
			Assert.Contains("Subject: *(TEST)*Daily\n", m[2]); Assert.Contains("\n*(TEST)*again\n", m[2]);
		}
	}

	[Fact]
	public void command_exe_exe_wait_exe_i_and_bat_server_run_programs()
	{
		z_l z_n = start();
		string d = z_n.path_s, tag_s = "outt" + Path.GetRandomFileName().Replace(".", "");
		sh_v(Path.Combine(d, "a.sh"), "echo \"$@\" >> " + d + "/a.txt");
		// COMMAND runs a shell line with the DB password for _PASSWORD_REAL; EXE_WAIT waits, EXE does not
		ok(z_n, run(z_n, "COMMAND{echo _PASSWORD_REAL > " + d + "/pw.txt}; EXE_WAIT{" + d + "/a.sh}{w 1}; EXE{" + d + "/a.sh}{n 2};"));
		Assert.Equal("ACAE63B1C7454E74\n", File.ReadAllText(Path.Combine(d, "pw.txt")));
		for (int i = 0; i < 100 && File.ReadAllLines(Path.Combine(d, "a.txt")).Length < 2; i++) Thread.Sleep(100);
		Assert.Equal(new[] { "w 1", "n 2" }, File.ReadAllLines(Path.Combine(d, "a.txt")));
		ok(z_n, run(z_n, "COMMAND{exit 9} SET{WCA=_ERROR}; EXE{" + d + "/none}{} SET{WCB='none'};"));
		Assert.Equal(new[] { "\"/bin/sh\" EXIT CODE(9)", "none" }, new[] { v(z_n, "WCA"), v(z_n, "WCB") });
		// EXE_I: this program on the time job ABCD020101 with a parameter, which logs it (MESSAGE)
		z_n.exe_path_s = Path.GetDirectoryName(exe_s()); z_n.exe_name_s = "enterprise.exe"; z_n.exe_option_s = settings_s();
		try
		{
			ok(z_n, run(z_n, "EXE_I{ABCD020101}{" + tag_s + "};"));
			for (int i = 0; i < 300 && 0 == log_sx(z_n, tag_s, false).Length; i++) Thread.Sleep(100);
			Assert.Matches("^ABCD020101 customers [0-9]+ " + tag_s + "$", string.Join("|", log_sx(z_n, tag_s, false)));
		}
		finally { end_v(tag_s); log_sx(z_n, tag_s, true); }
		// BAT_SERVER (time jobs only): <server>/BAT/<batch> server system REAL|TEST arguments
		z_n.os_drive_s = d; Directory.CreateDirectory(Path.Combine(d, "I", "BAT"));
		sh_v(Path.Combine(d, "I", "BAT", "b.sh"), "echo \"$@\" > " + d + "/b.txt");
		Assert.Equal(1, run(z_n, "BAT_SERVER{b.sh}{x};"));
		Assert.Equal("FILE JOB COMMAND \"BAT_SERVER\" is not right", z_n.err_s);
		z_n.program_c = 'T';
		ok(z_n, run(z_n, "BAT_SERVER{b.sh}{x y};"));
		Assert.Equal("localhost ZZ REAL x y\n", File.ReadAllText(Path.Combine(d, "b.txt")));
		foreach (string c in new[] { "COMMAND", "EXE", "EXE_WAIT", "EXE_I" })
		{
			Assert.Equal(1, run(z_n, c + ("COMMAND" == c ? "{true};" : "{true}{};")));
			Assert.Equal("TIME JOB COMMAND \"" + c + "\" is not right", z_n.err_s);
		}
	}

	[Fact]
	public void time_job_runs_its_begin_without_window_as_cgi_and_logs_message()
	{
		string tag_s = "outt" + Path.GetRandomFileName().Replace(".", "");
		z_l z_n = start();
		ProcessStartInfo p = new ProcessStartInfo("mono", "\"" + exe_s() + "\" \"" + settings_s() + "\" ABCD020101 REAL " + tag_s);
		p.UseShellExecute = false; p.RedirectStandardOutput = p.RedirectStandardError = true;
		p.EnvironmentVariables["GATEWAY_INTERFACE"] = "CGI/1.1"; p.EnvironmentVariables["QUERY_STRING"] = "JOB=ABCD020101&code=C1";
		try
		{
			using (Process n = Process.Start(p))
			{
				string out_s = "", err_s = "";
				Thread t = new Thread(() => { out_s = n.StandardOutput.ReadToEnd(); err_s = n.StandardError.ReadToEnd(); });
				t.Start();
				if (!n.WaitForExit(60000)) n.Kill();
				t.Join();
				Assert.True(0 == n.ExitCode, err_s);
				// HEAD lines, the blank line BODY puts before the first body line once, BODY lines (operands lower-cased, values not)
				Assert.Matches("^content-type: text/plain\n\ncustomers [0-9]+&code=C1\n$", out_s);
			}
			Assert.Matches("^ABCD020101 customers [0-9]+ " + tag_s + "$", string.Join("|", log_sx(z_n, tag_s, false)));
		}
		finally { log_sx(z_n, tag_s, true); }
		// MESSAGE{} logs the error of the command before it
		try
		{
			ok(z_n, run(z_n, "SQL{SELECT " + tag_s + "} MESSAGE{}; BEEP{};"));
			Assert.Equal(new[] { "42703: column \"" + tag_s + "\" does not exist" }, log_sx(z_n, tag_s, false));
		}
		finally { log_sx(z_n, tag_s, true); }
		// a time job whose menu asks a login stops there: neither its BEGIN nor its END runs
		z_l t_n = start();
		t_n.program_c = 'T';
		t_n.menu_security_s = t_n.person_security_s = "";
		Assert.True(engine_tests.fetch(t_n, "=MESSAGE{" + tag_s + " begin};", "END", "=MESSAGE{" + tag_s + " end};"), t_n.err_s);
		try { Assert.Equal(1, typeof(sc_l).GetMethod("time_job_i", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(t_n.sc_n, null)); }
		finally { Assert.Empty(log_sx(z_n, tag_s, true)); }
	}

	[Fact]
	public void setup_job_from_cfg_writes_the_settings_file_the_start_reads_and_reaches_the_host()
	{
		string root_s = dir_s("outt_setup_"), bin_s = Path.Combine(root_s, "I", "BIN"), key_s = "SOFTWARE\\OUTT_" + Path.GetRandomFileName().Replace(".", "");
		Directory.CreateDirectory(bin_s);
		File.Copy(settings_s(), Path.Combine(bin_s, "localhost_ZZ.CFG"));	// the sample's setup password: setup-pw
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"))) Environment.SetEnvironmentVariable("DISPLAY", ":99");
		z_l z_n = new z_l { os_drive_s = root_s };
		new sc_l(z_n);
		Assert.True(z_n.start_b(new[] { Path.Combine(bin_s, "localhost_ZZ.CFG"), "ZZZZ990101", "REAL", "wrong-pw", "Outside system" }), z_n.err_s);
		Assert.False(File.Exists(Path.Combine(bin_s, "localhost_ZZ.I")));	// a wrong setup password writes no .I
		z_n = new z_l { os_drive_s = root_s };
		new sc_l(z_n);
		Assert.True(z_n.start_b(new[] { Path.Combine(bin_s, "localhost_ZZ.CFG"), "ZZZZ990101", "REAL", "setup-pw", "Outside system" }), z_n.err_s);
		Assert.Equal(new object[] { 'F', 1, z_n.SW_OFF }, new object[] { z_n.program_c, z_n.sw_setup, z_n.sw_err });
		// the .I WRITE_SYSTEM wrote starts the program: same settings, the new system name
		z_l y_n = new z_l();
		new sc_l(y_n);
		Assert.True(y_n.start_b(new[] { Path.Combine(bin_s, "localhost_ZZ.I"), "ABCD010101" }), y_n.err_s);
		Assert.Equal(new[] { "EN", "localhost", "ZZ", "P", "", "", "Outside system", "ACAE63B1C7454E74", "0EDEC44622570AC7", "", "CE32A4D3D855569145FEA14638C1A6BC" },
			new[] { y_n.lang_s, y_n.server_name_s, y_n.system_s, y_n.db_soft_s, y_n.setup_s, y_n.instance_s, y_n.system_name_s, y_n.password_real_s, y_n.password_test_s, y_n.password_link_s, password_l.pwd32_s });
		Assert.Equal(' ', y_n.program_c);
		// the SET names of file (setup) jobs: passwords, the registry (Mono's, under MONO_REGISTRY_PATH), WMI (none here), environment
		Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(root_s, "registry"));
		Environment.SetEnvironmentVariable("OUTT_ENV", "env value");
		ok(z_n, run(z_n, "SET{_PASSWORD='USER1'+'user1-pw'}; SET{W_NAME=_PASSWORD}; SET{_PASSWORD64_CHECK='setup-pw'}; SET{_PASSWORD='USER1'+'user1-pw'};"
			+ "SET{_PASSWORD_REAL='secret-real', _SETUP='S1'}; SET{WCS=_SETUP}; SET{_ENVIRONMENT='OUTT_ENV'}; SET{WCE=_ENVIRONMENT};"
			+ "SET{_WMI='Win32_OperatingSystem=@'+'Caption'}; SET{WCW=_WMI};"));
		Assert.Equal(new[] { "", "9E001CCA7D39DEC0", "ACAE63B1C7454E74", "S1", "env value", "" },
			new[] { v(z_n, "W_NAME"), z_n.password_s, z_n.password_real_s, v(z_n, "WCS"), v(z_n, "WCE"), v(z_n, "WCW") });
		Microsoft.Win32.Registry.LocalMachine.CreateSubKey(key_s).SetValue("A", "from host");
		try
		{
			ok(z_n, run(z_n, "SET{_REGISTRY='" + key_s + "'+'A'}; SET{WCA=_REGISTRY}; SET{_REGISTRY='" + key_s + "'+'B'}; SET{_REGISTRY_WRITE='B'+'12'};"
				+ "SET{_REGISTRY='" + key_s + "'+'B'}; SET{WCB=_REGISTRY};"));
			Assert.Equal(new[] { "from host", "12" }, new[] { v(z_n, "WCA"), v(z_n, "WCB") });
			Assert.Equal(12, Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key_s).GetValue("B"));
			Assert.Equal(1, run(z_n, "SET{_REGISTRY='SOFTWARE\\OUTT_NONE'+'A'};"));
		}
		finally { Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(key_s, false); }
		// outside a file job they are refused
		Assert.Equal(1, run(y_n, "SET{_REGISTRY='" + key_s + "'+'A'};"));
		Assert.Equal("\"SET{_REGISTRY=...}\" is not right", y_n.err_s);
	}
}
