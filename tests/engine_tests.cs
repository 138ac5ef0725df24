using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Xunit;

// Windows Forms under Mono is not safe with forms made on several threads at once: the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// program_l as the program joins it: z_l for db P with ADMIN (ZZZZ) logged in today, the script in program_a as
// (index, sequence, text) the way the start reads ZZZZZZ_PROGRAM rows, read_etc_b, fetch_b. The form sc_l needs X.
[Collection("engine")]
public class engine_tests : IDisposable
{
	static readonly List<z_l> made_a = new List<z_l>();
	// each z_l keeps its last connection open: give them back to the pool after a test, and drop its folder
	public void Dispose() { close_all(); }
	internal static void close_all()
	{
		foreach (z_l z_n in made_a) { z_n.sql_n.sql_close_v(z_n.COMMIT, 0); Directory.Delete(z_n.path_s, true); }
		made_a.Clear();
	}
	internal static z_l start()
	{
		z_l z_n = admin_z(Path.Combine(Path.GetTempPath(), "engt_" + Path.GetRandomFileName()));
		made_a.Add(z_n);
		return z_n;
	}
	// a z_l for db P with ADMIN (ZZZZ) logged in today, its window made (fetch_b needs it), its files in path_si
	internal static z_l admin_z(string path_si)
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"))) Environment.SetEnvironmentVariable("DISPLAY", ":99");	// .ci/run's Xvfb
		z_l z_n = new z_l();
		z_n.db_s = "P"; z_n.db_n.set_b("P", "ZZ", ""); z_n.system_s = "ZZ"; z_n.server_name_s = "localhost";
		z_n.password_real_s = "ACAE63B1C7454E74"; z_n.password_test_s = "0EDEC44622570AC7"; z_n.lang_system_s = z_n.lang_s = "EN";
		z_n.job_s = "ZZZZ010101"; z_n.menu_permission_s = z_n.person_permission_s = "ZZZZ";
		z_n.person_s = z_n.person_security_s = "ADMIN"; z_n.pass_date_s = DateTime.Now.ToString("yyyyMMdd");
		z_n.path_s = path_si;
		Directory.CreateDirectory(z_n.path_s);
		new sc_l(z_n);
		return z_n;
	}
	internal static bool fetch(z_l z_n, params string[] lines)
	{
		for (int i = 0; i < lines.Length; i++) z_n.program_a.AddRange(new[] { "0", (i * 10 + 10).ToString("D5"), lines[i] });
		z_n.program_name_a.Add(z_n.job_s);
		z_n.program_a_max = z_n.program_a.Count;
		Assert.True(z_n.program_n.read_etc_b(), z_n.err_s);
		return z_n.program_n.fetch_b();
	}
	// a name's value through set_data_b, "!" + err_s when it does not resolve
	internal static string v(z_l z_n, string name_s)
	{
		string s = ""; char c = ' ';
		return z_n.program_n.set_data_b(ref s, ref c, name_s) ? s : "!" + z_n.err_s;
	}
	static data_l d(z_l z_n, int i) { return (data_l)z_n.program_n.data_a[i]; }
	static void ok(z_l z_n, bool b) { Assert.True(b && 0 == z_n.sw_err, z_n.err_s + " | " + z_n.err2_s); }

	const string CUSTOMER = "I_ZZ_R_M_ABCD.ABCD_CUSTOMER_TABLE";
	static z_l customers()
	{
		z_l z_n = start();
		ok(z_n, fetch(z_n, "PROGRAM=OUTPUT,C," + CUSTOMER, "JOB_PERMISSION=ABCD", "CONTROL=BEGIN_ENTER", "LEFT=D," + CUSTOMER, "JOIN_ON=D.Z_CANCEL=' '",
			"SET=X_CODE{8}Code", "SET={N}X_HIDE{3}",
			"DATA={K}C.ABCD_CUSTOMER_CODE{8}Code",
			"DATA=C.ABCD_CUSTOMER_NAME{20}{chk}{{SET{W0A=1};}}Name",
			"DATA={,,2,R}C.ABCD_CUSTOMER_LIMIT{9,2,-,C}",
			"DATA=Z_CANCEL{1}",
			"WORK=W0A{3,0,+}",
			"SQL=SELECT C.ABCD_CUSTOMER_CODE,C.ABCD_CUSTOMER_NAME,C.ABCD_CUSTOMER_LIMIT,C.Z_CANCEL ?_FROM1? ORDER BY 1",
			"FORM1=Customers",
			"FORM0=@@@@@@@@ @@@@@@@@@@@@@@@@@@@@ limit @@@@@@@@@@@@@ @"));
		return z_n;
	}

	[Fact]
	public void fetch_output_program_fields_form_layout_and_first_page()
	{
		z_l z_n = customers(); program_l p = z_n.program_n;
		// marks, types, display width (9,2,- without separators: 9+sign+point = 11), {check}{{section}}, filler and colour, the title
		// without the job permission, Z_ default *O
		Assert.Equal(new object[] { 'K', ' ', 8, 8 }, new object[] { d(z_n, 1).mark1_c, d(z_n, 1).mark2_c, d(z_n, 1).length0, d(z_n, 1).length1 });
		Assert.Equal(new[] { "chk", "SET{W0A=1};", "Name" }, new[] { d(z_n, 2).check1_s, d(z_n, 2).section1_s, d(z_n, 2).title_s });
		Assert.Equal(new object[] { "-", 'C', 9, 2, 11, 2, '/' }, new object[] { d(z_n, 3).type1_s, d(z_n, 3).type2_c, d(z_n, 3).length1, d(z_n, 3).length2, d(z_n, 3).length0, d(z_n, 3).filler, d(z_n, 3).mark2_c });
		Assert.Equal("CUSTOMER_LIMIT", d(z_n, 3).title_s);
		Assert.Equal(new[] { '*', 'O' }, new[] { d(z_n, 4).mark1_c, d(z_n, 4).mark2_c });
		Assert.Equal(new[] { "#", "N", "+" }, new[] { v(z_n, "X_CODE@MARK2"), v(z_n, "X_HIDE@MARK2"), v(z_n, "W0A@TYPE1") });
		// the @ runs: columns 1, 10, 37 (after "limit" at 31), 51; FORM1 above, FORM0 repeated below the SET line 4
		Assert.Equal(new[] { 1, 10, 37, 51 }, new[] { d(z_n, 1).column, d(z_n, 2).column, d(z_n, 3).column, d(z_n, 4).column });
		Assert.Equal(new[] { "0,1 Customers", "1,31 limit" }, Array.ConvertAll(p.form_data_a.ToArray(), o => ((data_l)o).line + "," + ((data_l)o).column + " " + ((data_l)o).data_s));
		Assert.Equal(new[] { 6, 1, 18, 1 }, new[] { p.line_start, p.line_offset, p.line_occurs, p.form_occurs_start });
		Assert.Equal(new[] { "ABCD_CUSTOMER_CODE", "ABCD_CUSTOMER_NAME,ABCD_CUSTOMER_LIMIT" }, new[] { v(z_n, "_PROGRAM_KEY"), v(z_n, "_PROGRAM_DATA") });
		Assert.Equal("LEFT OUTER JOIN " + CUSTOMER + " D ON D.ABCD_CUSTOMER_CODE=C.ABCD_CUSTOMER_CODE AND D.Z_CANCEL=' ' AND (D.Z_CANCEL=' ')", v(z_n, "_FROM2"));
		// CONTROL=BEGIN_ENTER: Enter ran the list query on the table; the first record is on the screen
		Assert.Equal(new object[] { "C0000001", "Alpha Trading", "500000", "", "C0000002" }, p.sql0_a.GetRange(0, 5).ToArray());
		Assert.Equal(new[] { "3", "4", "Alpha Trading" }, new[] { v(z_n, "_SQL_COUNT"), v(z_n, "_SQL_COLUMN"), d(z_n, 2).data_s });
	}

	[Fact]
	public void fetch_conditions_repeat_name_copy_and_copy_from_etc()
	{
		z_l z_n = start();
		string etc_s = z_n.sql_n.m_real_dbo_zzzzzz_s() + "_ETC_TABLE", where_s = " WHERE ZZZZZZ_KEY1='ZZZZZZ_COPY' AND ZZZZZZ_KEY2 LIKE 'ENGT_COPY%'";
		z_n.sql_n.sql_dbo_zzzz("DELETE FROM " + etc_s + where_s);
		try
		{
			// a ZZZZZZ_COPY block: KEY2 = name in 25 columns + a 5-digit sequence, lines in sequence order
			Assert.Equal(0, z_n.sql_n.sql_dbo_zzzz("INSERT INTO " + etc_s + "(ZZZZZZ_KEY1,ZZZZZZ_KEY2,ZZZZZZ_ETC) VALUES('ZZZZZZ_COPY','"
				+ "ENGT_COPY".PadRight(25) + "00020','=SET{WCA+=''z''};'),('ZZZZZZ_COPY','" + "ENGT_COPY".PadRight(25) + "00010','=SET{WCA+=''y''};')"));
			ok(z_n, fetch(z_n, "PROGRAM=NOT", "DATA=W_A{5}",
				"P+WORK=W_DB{1}", "L+WORK=W_DL{1}", "L+|P+WORK=W_OR{1}", "L+|M+WORK=W_NO{1}", "%Z_CANCEL_SELECT+EN+WORK=W_AND{1}",
				"%Z_CANCEL_SELECT-WORK=W_SW{1}", "*WORK=W_STAR{1}", "COMMENT_BEGIN", "WORK=W_CB{1}", "COMMENT_END",
				"REPEAT=3", "WORK=W_R##{2}", "02+WORK=W_Q##{1}", "REPEAT=0",
				"BEGIN", "=SET{W_A='v1'};", "NAME=ADD", "=SET{WCA+='x'};", "NAME=", "COPY=ADD", "COPY=@ENGT_COPY", "COPY=@ENGT_COPY"));
			Assert.Equal(new[] { "W_DB", "W_OR", "W_AND", "W_R1", "W_R2", "W_Q2", "W_R3", "WCA" }, Array.ConvertAll(z_n.program_n.work_a.ToArray(), o => ((data_l)o).name_s));
			// BEGIN ran: the NAME block once where it stands and once copied, the ETC block twice, read from the table once
			Assert.Equal(new[] { "v1", "xxyzyz" }, new[] { v(z_n, "W_A"), v(z_n, "WCA") });
			Assert.Equal(z_n.program_a_max + 6, z_n.program_a.Count);
		}
		finally { z_n.sql_n.sql_dbo_zzzz("DELETE FROM " + etc_s + where_s); }
	}

	[Fact]
	public void fetch_program_chain_exit_and_values_of_the_previous_program()
	{
		z_l z_n = start();
		ok(z_n, fetch(z_n, "PROGRAM=NOT", "DATA=W_A{5}", "BEGIN", "=SET{W_A='v1'};",
			"PROGRAM=NOT", "DATA=$W_A{5}", "DATA=W_B{3}",
			"PROGRAM=NOT", "DATA=W_C{3}"));
		program_l first_n = z_n.program_n;
		Assert.Equal(0, engine_section_tests.run(z_n, "EXIT{+1};"));
		Assert.True(first_n.program_jump_b());
		Assert.Equal(new[] { "2", "v1", "v1", "", "!Data name \"W_C\" is not found" }, new[] { v(z_n, "_PROGRAM_NO"), v(z_n, "W_A"), v(z_n, "$W_A"), v(z_n, "W_B"), v(z_n, "W_C") });
		Assert.Equal(0, engine_section_tests.run(z_n, "EXIT{1};"));
		Assert.True(z_n.program_n.program_jump_b());
		Assert.Same(first_n, z_n.program_n);
	}

	[Fact]
	public void fetch_script_errors_abort_with_the_program_line()
	{
		foreach (string[] c in new[] {
			new[] { "DATA=W_A{1}|DATA=W_A{2}", "Same data name[W_A]DATA", "[000030] DATA=W_A{2}" },
			new[] { "DATA={KQ}W_A{1}", "mark[Q] error", "[000020]" },
			new[] { "DATA=W_A{1,0,+X}", "type1[+X] error", "[000020]" },
			new[] { "DATA=_A{1}", "Data name \"_A\" is not right(_,#,&,@,!,^...)", "[000020]" },
			new[] { "FORM2=x", "Not after FORM0,FORM1 =", "[000020]" },
			new[] { "CONTROL=BAD", "CONTROL=\"BAD\" is not right", "[000020]" },
			new[] { "NOPE=1", "COMMAND ERROR[NOPE]", "[000020]" },
			new[] { "COPY=NONE", "\"NAME=NONE\" is not found", "[000020]" },
			new[] { "COPY=@ENGT_NONE", "REAL ZZZZZZ_ETC_TABLE(ZZZZZZ_COPY)\"ENGT_NONE\" is not found", "[000020]" },
		})
		{
			z_l z_n = start();
			Assert.False(fetch(z_n, ("PROGRAM=NOT|" + c[0]).Split('|')));
			Assert.Equal(new object[] { c[1], z_n.SW_ABORT }, new object[] { z_n.err_s, z_n.sw_err });
			Assert.StartsWith("ZZZZ010101 " + c[2], z_n.err2_s);
			close_all();
		}
		z_l y_n = start();
		Assert.False(fetch(y_n, "PROGRAM=LIST"));
		Assert.Equal("Not in['OUTPUT','INPUT','NOT']", y_n.err_s);
	}

	[Fact]
	public void names_literals_numbers_substrings_properties_and_special_names()
	{
		z_l z_n = customers();
		string[,] c = {
			{ "'it''s'", "it's" }, { "12.5", "12.5" }, { "1e3", "1e3" }, { "0x41", "A" },
			{ "C.ABCD_CUSTOMER_NAME[2;3]", "lph" }, { "C.ABCD_CUSTOMER_NAME[3+4;;10]", "Trading" }, { "C.ABCD_CUSTOMER_NAME[7;10]", "Trading   " },
			{ "c.abcd_customer_name@length", "13" }, { "C.ABCD_CUSTOMER_LIMIT@TYPE1", "-" }, { "X_CODE@TITLE", "Code" },
			{ "&C.TABLE", CUSTOMER }, { "&.KEY", "ABCD_CUSTOMER_CODE" }, { "&C.ALL_COUNT", "4" }, { "@ZZZZZZ_VERSION1", "8" }, { "#NONE", "" },
			{ "_A_C", "3" }, { "_A3", "C" }, { "_1", "C.ABCD_CUSTOMER_CODE" }, { "_T", "C" }, { "_FROM1", "FROM " + CUSTOMER + " C" },
			{ "_SELECT2", ",C.ABCD_CUSTOMER_NAME" }, { "_ORDER1", "ORDER BY 1" }, { "_SQL_VALUE_6", "Beta Foods" },
			{ "_VRE&C.ABCD_CUSTOMER_CODE", "ABCD_CUSTOMER_CODE='C0000001'" }, { "_VLE&C.ABCD_CUSTOMER_LIMIT", "C.ABCD_CUSTOMER_LIMIT<=500000" },
			{ "_IR&C.ABCD_CUSTOMER_NAME", "ABCD_CUSTOMER_NAME LIKE '%Alpha Trading%'" }, { "_PERSON", "ADMIN" },
			{ "_TODAY_CLIENT", DateTime.Now.ToString("yyyyMMdd") }, { "_JOB_PERMISSION", "ABCD" },
		};
		for (int i = 0; i < c.GetLength(0); i++) Assert.Equal(c[i, 0] + "=" + c[i, 1], c[i, 0] + "=" + v(z_n, c[i, 0]));
		// left out, it throws DivideByZeroException: _SQL_VALUE_1 before a query (program_l.set_data.cs:1142)
		char t = ' '; string s = "";
		Assert.True(z_n.program_n.set_data_b(ref s, ref t, "-3.5"));
		Assert.Equal('-', t);
	}

	[Fact]
	public void names_that_do_not_resolve_and_names_refused_by_job_kind()
	{
		z_l z_n = customers();
		foreach (string[] c in new[] {
			new[] { "NOSUCH", "Data name \"NOSUCH\" is not found" }, new[] { "0x4G", "Data name \"0x4G\" is not found" },
			new[] { "C.ABCD_CUSTOMER_NAME[0;3]", "\"(0)=0\" is not right(Zero,Position)" }, new[] { "C.ABCD_CUSTOMER_NAME@NOPE", "Property name \"@NOPE\" is not found" },
			new[] { "_9", "data count[9]" }, new[] { "_A27", "Data name \"_A27\" is not found" }, new[] { "@ZZZZZZ_NONE", "Data name \"@ZZZZZZ_NONE\" is not found" },
			new[] { "&C.NONE", "Data name \"&C.NONE\" is not found" }, new[] { "_VQ&W0A", "Data name \"_VQ&W0A\" is not found" } })
			Assert.Equal("!" + c[1], v(z_n, c[0]));
		z_n.program_n.CONTROL_IX[z_n.program_n.C_ERROR] = 1;	// CONTROL=ERROR: an unknown @name is empty
		Assert.Equal("", v(z_n, "@ZZZZZZ_NONE"));
		z_n.program_c = 'F';
		Assert.Equal("!FILE JOB Data name \"@ZZZZZZ_VERSION1\" is not right(@...)", v(z_n, "@ZZZZZZ_VERSION1"));
		z_n.program_c = 'T';
		Assert.Equal("!TIME Data name \"$W_A\" is not right($...)", v(z_n, "$W_A"));
		Assert.Equal("!NOT READY(_PERSON)", v(new z_l(), "_PERSON"));	// no login on a program not fetched
	}
}
