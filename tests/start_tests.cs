/*
 * Checks that z_l.start_b, given a settings file, a job code, a run mode and parameters, fills the
 * language, server, database, job and menu fields and loads the job's script, and that a job code
 * with no script fails. Each test attaches an sc_l to a new z_l before calling start_b.
 */
using System;
using System.IO;
using Xunit;

// z_l.start_b over the local PostgreSQL (schema/load.sh) with schema/localhost_ZZ.I; fetch_b draws on sc_l, so DISPLAY (Xvfb :99) is needed
public class start_tests
{
	static string settings_s()
	{
		// Walks up parent directories from the build output until one holds schema/localhost_ZZ.I.
		string d = AppDomain.CurrentDomain.BaseDirectory;
		while (null != d && !File.Exists(Path.Combine(d, "schema", "localhost_ZZ.I"))) d = Path.GetDirectoryName(d);
		return Path.Combine(d, "schema", "localhost_ZZ.I");
	}
	static z_l start(params string[] arg_sxi)
	{
		// An already set DISPLAY is left as it is.
		if (null == Environment.GetEnvironmentVariable("DISPLAY")) Environment.SetEnvironmentVariable("DISPLAY", ":99");
		z_l z_n = new z_l();
		new sc_l(z_n);
		Assert.True(z_n.start_b(arg_sxi), z_n.err_s);
		return z_n;
	}

	[Fact]
	public void start_reads_settings_menu_script_and_passes_the_version_gate()
	{
		// After the settings path come the job code, the run mode and the first parameter, which
		// lands in parameter_sx[0].
		z_l z_n = start(settings_s(), "ABCD010101", "REAL", "P1");
		Assert.Equal(new[] { "EN", "localhost", "ZZ", "P", "P", "ABCD010101", "REAL", "Customer input", "P", "ABCD", "P1" },
			new[] { z_n.lang_s, z_n.server_name_s, z_n.system_s, z_n.db_soft_s, z_n.db_s, z_n.job_s, z_n.test_s, z_n.job_name_s, z_n.menu_security_s, z_n.menu_permission_s, z_n.parameter_sx[0] });
		Assert.Equal(' ', z_n.program_c);
		// The script is held in program_a: the first entry is "0" and the third entry is the
		// PROGRAM=OUTPUT line.
		Assert.Equal(21, z_n.program_a_max);
		Assert.Equal("0", z_n.program_a[0]);
		Assert.StartsWith("PROGRAM=OUTPUT", (string)z_n.program_a[2]);
		Assert.Equal("OUTPUT", z_n.program_n.program_s);
		Assert.Equal("PASSWORD", z_n.program_n.now_kind_s);
		Assert.Equal(settings_s(), z_n.exe_option_s);
	}

	[Fact]
	public void start_refuses_a_job_without_script()
	{
		if (null == Environment.GetEnvironmentVariable("DISPLAY")) Environment.SetEnvironmentVariable("DISPLAY", ":99");
		z_l z_n = new z_l();
		new sc_l(z_n);
		Assert.False(z_n.start_b(new[] { settings_s(), "ABCD010000" }));	// a menu heading
		Assert.Contains("is not found", z_n.err_s);
		// A refused job leaves no script lines behind.
		Assert.Empty(z_n.program_a);
	}
}
