/*
 * Runs section scripts through a section_l on a z_l from engine_tests.start(), then reads names
 * back with v and vs and checks err_s, sw_err, err2_s and err3_s. Each script is wrapped in a
 * data_l named SEC and run as its BEGIN section, which is why failures report "[SEC]". The SQL
 * cases create scratch tables and drop them, and delete their customer rows, in finally blocks.
 */
using System;
using System.Collections;
using System.IO;
using Xunit;
using static engine_tests;

// section_l as program_l builds it (new section_l(z_n)), run on a section text of the program z_n.program_n.
[Collection("engine")]
public class engine_section_tests : IDisposable
{
	/// <summary>
	/// xUnit disposes the instance after each test, so the z_l objects made by start() have their
	/// connections closed and folders deleted before the next test.
	/// </summary>
	public void Dispose() { close_all(); }
	/// <summary>
	/// Returns 0 when the script ran to its end and 1 when a command failed with no fallback or
	/// ERROR stopped it; clearing sw_err first keeps an earlier run's error out of this one.
	/// </summary>
	internal static int run(z_l z_n, string script_s)
	{
		z_n.sw_err = z_n.SW_OFF;	// as main_v leaves it after showing an error
		return new section_l(z_n).section("BEGIN", new data_l("SEC", "", "", z_n) { section1_s = script_s });
	}
	static void ok(z_l z_n, int rc) { Assert.True(0 == rc, z_n.err_s + " | " + z_n.db_error_s + " | " + z_n.err3_s); }
	// values of names, null for a name never set
	static string[] vs(z_l z_n, params string[] name_sx) { return Array.ConvertAll(name_sx, n => v(z_n, n) == "!Data name \"" + n + "\" is not found" ? null : v(z_n, n)); }

	[Fact]
	public void section_set_if_jump_compute_and_split()
	{
		z_l z_n = start();
		// A command followed by a space and another command runs the second only when the first
		// fails, so WCG stays 'a'. IF{W0A=2,=01} matches either value, and IFs in a row must all
		// hold. The loop adds 1 until _COUNTER reaches 12, so its last pass sets WCH11.
		ok(z_n, run(z_n, "SET{W0A=1};SET{WCA='x'+'y', WCA+='z'};IF{W0A=1}SET{WCB='eq'};IF_NOT{W0A=1}SET{WCB='ne'};"
			+ "IF{W0A=2,=01}SET{WCC='or'};IF{W0A=1}IF{WCA/'xy'}SET{WCD='and'};IF{W0A=1}IF{WCA%'q'}SET{WCD='no'};IF{WCA!='xyz'}SET{WCD='no'};"
			+ "SET{W0B=10};IF{W0B<9}SET{WCE='num'};IF{'10'<'9'}SET{WCF='str'};SET{WCG='a'} SET{WCG='b'};"
			+ "L: SET{WCH$$=$$}; COMPUTE{_COUNTER=_COUNTER+1}; IF{_COUNTER<12}BACK{L}; JUMP{E}; SET{WCI='skipped'}; E:"
			+ "COMPUTE{W2X=2/3}; COMPUTE_CUT{W2Y=2/3}; COMPUTE_CUT{W2Z=7/2}; COMPUTE{W0C=7+0, W0C*=3}; COMPUTE{WFA=1/4}; COMPUTE{W0D=5-9};"
			+ "SPLIT_CHAR{WS}{a b,'c d',,e}{,};SET{W0S=_SPLIT_COUNT};SPLIT_FORM{WCF}{abc\u3042defghij}{4};SET{W0F=_SPLIT_COUNT};"
			+ "SET{_DATE='2024/2/29'};SET{WCJ=_DATE};SET{_DATE='2023/2/29'};SET{WCK=_DATE};SET{#ENGT=W0A};SET{WCP='?WCA?-??'};SET{WCQ=WCA[2;;2]};SET{WCR=WCA[2; ;2]};"));
		// W0B<9 compares numbers (10<9 fails, WCE stays unset) while '10'<'9' compares strings and
		// holds; IF{WCA!='xyz'} fails, so WCD keeps 'and'.
		Assert.Equal(new[] { "1", "xyz", "eq", "or", "and", null, "str", "a" }, vs(z_n, "W0A", "WCA", "WCB", "WCC", "WCD", "WCE", "WCF", "WCG"));
		// $$ follows _COUNTER, also when it grows to two digits; JUMP skipped forward
		Assert.Equal(new[] { "1", "9", "10", "11", null, null }, vs(z_n, "WCH1", "WCH9", "WCH10", "WCH11", "WCH12", "WCI"));
		// W<n>.. has n decimals, rounded by COMPUTE and cut by COMPUTE_CUT (a shorter result stays); WF.. is a float
		Assert.Equal(new[] { "0.67", "0.66", "3.5", "21", "0.25", "-4" }, vs(z_n, "W2X", "W2Y", "W2Z", "W0C", "WFA", "W0D"));
		Assert.Equal(new[] { "a b", "'c d'", "", "e", "4", "abc", "\u3042de", "fghi", "j", "4" }, vs(z_n, "WS1", "WS2", "WS3", "WS4", "W0S", "WCF1", "WCF2", "WCF3", "WCF4", "W0F"));
		// The invalid 2023/2/29 leaves _DATE empty without failing the run; ?WCA? inserts a value
		// and ?? a single question mark.
		Assert.Equal(new[] { "20240229", "", "1", "xyz-?", "yz", "yz" }, vs(z_n, "WCJ", "WCK", "#ENGT", "WCP", "WCQ", "WCR"));	// [2; ;2]: spaces between the two ;
	}

	[Fact]
	public void section_failures_fall_through_to_the_next_command_or_end_the_section()
	{
		z_l z_n = start();
		// 1.234 fails on W2X, so the fallback after the space stores _ERROR in WCA; the ; chain
		// then goes on.
		ok(z_n, run(z_n, "SET{W2X=1.234} SET{WCA=_ERROR};SET{W0A=1};"));	// W2X has 2 decimals
		Assert.Equal("\"W2X\"=\"1.234\" is not right(0,2)", v(z_n, "WCA"));
		// SET{WCB=''} gives WCB a value first, so the cases that read WCB fail on their own
		// command.
		foreach (string[] c in new[] {
			new[] { "SET{W0A='abc'};", "\"abc\" is not right(numeric)" }, new[] { "IF{W0A<'x'}SET{WCA=1};", "\"x\" is not right(float)" },
			new[] { "NOSUCH{1};", "COMMAND[NOSUCH] is not found" }, new[] { "JUMP{NOWHERE};", "TAG \"NOWHERE\" is not found" },
			new[] { "IF{W0A=1};", "IF...{...}; SEMICOLON is found " }, new[] { "SET{@X=1};", "Data name SET [@X] no good" },
			new[] { "DBO_SQL{SELECT 1};", "\"DBO_SQL{\" is not right(PERMISSION ABCD)" },
			new[] { "COMPUTE{W0A=1/0};", "\"0\" is not right(Zero)" }, new[] { "SET{W0Z=0};SET{WCA=WCB[W0A/W0Z]};", "\"W0A/W0Z\" is not right(Zero)" }, new[] { "SET{WCA=_GROUP99};", "Data name \"_GROUP99\" is not found" },
			new[] { "SET{WCA=_MX_I_ABCD};", "Data name \"_MX_I_ABCD\" is not found" }, new[] { "SERIALPORT1_WRITE{WCB};", "SERIALPORT1_OPEN is not found" }, new[] { "SERIALPORT2_READ{WCA}{1};", "SERIALPORT2_OPEN is not found" } })
		{
			// Only the DBO case runs under menu permission ABCD, under which DBO_SQL is refused.
			z_n.menu_permission_s = c[0].StartsWith("DBO") ? "ABCD" : "ZZZZ";
			Assert.Equal(1, run(z_n, "SET{WCB=''};" + c[0]));
			Assert.Equal(new object[] { c[1], z_n.SW_ABORT, "[SEC]" }, new object[] { z_n.err_s, z_n.sw_err, z_n.err2_s });
			Assert.EndsWith(z_n.err3_s, c[0]);	// the text from the failing command on
		}
		// ERROR{} ends the section with its text in err_s and SW_ERROR rather than SW_ABORT; WCC
		// is never set and err2_s stays null.
		Assert.Equal(1, run(z_n, "ERROR{bad thing};SET{WCC=1};"));
		Assert.Equal(new object[] { "bad thing", z_n.SW_ERROR, null }, new object[] { z_n.err_s, z_n.sw_err, vs(z_n, "WCC")[0] });
		z_n.program_n.CONTROL_IX[z_n.program_n.C_ERROR] = 1;	// CONTROL=ERROR: a failed command is a user error
		Assert.Equal(1, run(z_n, "SET{W0A='abc'};"));
		Assert.Equal(z_n.SW_ERROR, z_n.sw_err);
	}

	[Fact]
	public void section_files_read_write_copy_erase_and_directories()
	{
		z_l z_n = start(); string d = z_n.path_s;
		ok(z_n, run(z_n, ("SET{WCA='a,b', WCB='x\"y'};WRITE1_OPEN{D/f.csv}{}{UTF-8};WRITE1{WCA,WCB,'3'};WRITE1{'z'};WRITE1_CLOSE{};"
			+ "WRITE1_OPEN{D/f.csv}{}{} SET{WCE='exists'};WRITE2_OPEN{D/g.txt}{OT}{};WRITE2{'p','q'};WRITE2_CLOSE{};"
			+ "READ1_OPEN{D/f.csv}{UTF-8};L: READ1_NEXT{WC1,WC2,WC3} JUMP{E}; SET{WCL+=WC1+'/'+WC2+'/'+WC3+';'}; BACK{L}; E: READ1_CLOSE{};"
			+ "READ2_OPEN{D/none.txt}{} SET{WCR='none'};IF_FILE{D/g.txt}SET{WCF='yes'};IF_FILE_NOT{D/none.txt}SET{WCN='no'};"
			+ "COPY_FILE{D/h.txt}{D/g.txt};ERASE_FILE{g.txt};IF_FILE{D/g.txt}SET{WCG='still'};"
			+ "DIR{D};L2: DIR_NEXT{WCX,WCT} JUMP{E2}; SET{WCD+=WCX+';'}; BACK{L2}; E2: SET{W0T=WCT@LENGTH};").Replace("D/", d + "/").Replace("{D}", "{" + d + "}")));
		// A field holding a comma is quoted and an inner quote is doubled.
		Assert.Equal("\"a,b\",\"x\"\"y\",3\nz\n", File.ReadAllText(Path.Combine(d, "f.csv")).Replace("\r", ""));
		// COPY_FILE takes the target first, so h.txt holds the text written to g.txt.
		Assert.Equal("p\tq", File.ReadAllText(Path.Combine(d, "h.txt")).TrimEnd());
		Assert.Equal(new[] { "exists", "a,b/x\"y/3;z//;", "none", "yes", "no", null, "17" }, vs(z_n, "WCE", "WCL", "WCR", "WCF", "WCN", "WCG", "W0T"));
		// DIR_NEXT's order is not fixed, so the names are sorted before comparing.
		string[] files_sx = v(z_n, "WCD").TrimEnd(';').Split(';');
		Array.Sort(files_sx);
		Assert.Equal(new[] { "f.csv", "h.txt" }, files_sx);
		// MAKE_DIR is for file jobs only, COPY_FILE not for time jobs
		Assert.Equal(1, run(z_n, "MAKE_DIR{" + d + "/sub};"));
		Assert.Equal("FILE JOB COMMAND \"MAKE_DIR\" is not right", z_n.err_s);
		z_n.program_c = 'F';
		ok(z_n, run(z_n, "MAKE_DIR{" + d + "/sub};DIR_DIR{" + d + "};DIR_DIR_NEXT{WCS};"));
		Assert.Equal("sub", v(z_n, "WCS"));
		z_n.program_c = 'T';
		Assert.Equal(1, run(z_n, "COPY_FILE{" + d + "/i.txt}{" + d + "/h.txt};"));
		Assert.Equal("TIME JOB COMMAND \"COPY_FILE\" is not right", z_n.err_s);
	}

	[Fact]
	public void section_sql_commands_on_scratch_tables()
	{
		z_l z_n = start();
		Assert.True(fetch(z_n, "PROGRAM=NOT", "JOB_PERMISSION=ABCD", "WORK=ABCD_CUSTOMER_CODE{8}", "WORK=ABCD_CUSTOMER_NAME{40}", "WORK=ABCD_CUSTOMER_LIMIT{11,0,-}"), z_n.err_s);
		// The scratch tables are dropped first, in case an earlier run left them.
		string t = "I_ZZ_R_M_ABCD.ABCD_ENGT_TABLE", u = "I_ZZ_R_M_ABCD.ABCD_ENGU_TABLE", drop_s = "DBO_DROP_TABLE{%T};DBO_DROP_TABLE{%U};";
		Func<string, int> sql = s => run(z_n, s.Replace("%T", t).Replace("%U", u).Replace("%D", z_n.path_s));
		// All values of all rows are joined by |, four per row, so an empty Z_CANCEL shows as ||
		// between rows.
		Func<string, string> rows = s => { ArrayList a = new ArrayList(); z_n.sql_n.sql_dbo_zzzz(a, "SELECT ABCD_CUSTOMER_CODE,ABCD_CUSTOMER_NAME,ABCD_CUSTOMER_LIMIT,Z_CANCEL FROM " + s + " ORDER BY 1"); return string.Join("|", a.ToArray()); };
		ok(z_n, sql(drop_s));
		try
		{
			// The second create of %T fails, leaving EXIST in _DB_I_ERROR; the first INSERT comes
			// before DBO_GRANT, so it fails and its error goes to WCG.
			ok(z_n, sql("DBO_CREATE_TABLE{%T}{ABCD_CUSTOMER_CODE,*}{ABCD_CUSTOMER_NAME,*,ABCD_CUSTOMER_LIMIT,*};DBO_CREATE_TABLE{%T}{ABCD_CUSTOMER_CODE,*}{} SET{WCX=_DB_I_ERROR};"
				+ "SET{ABCD_CUSTOMER_CODE='C0'};INSERT{%T}{ABCD_CUSTOMER_CODE} SET{WCG=_ERROR};DBO_CREATE_INDEX{%T}{1}{ABCD_CUSTOMER_NAME}{};DBO_GRANT{%T}{}{};DBO_CREATE_TABLE{%U}{ABCD_CUSTOMER_CODE,*}{ABCD_CUSTOMER_NAME,*,ABCD_CUSTOMER_LIMIT,*};DBO_GRANT{%U}{}{};"
				+ "IF_TABLE{%T}SET{WCT='yes'};IF_TABLE_NOT{I_ZZ_R_M_ABCD.ABCD_ENGX_TABLE}SET{WCU='no'};SET_TABLE{E}{%T};"));
			Assert.Equal(new[] { "EXIST", "yes", "no", "ABCD_CUSTOMER_CODE", "ABCD_CUSTOMER_NAME", "UNIQUE" }, vs(z_n, "WCX", "WCT", "WCU", "&E.KEY", "&E.INDEX_1", "&E.INDEX_UNIQUE_0"));
			Assert.StartsWith("42501: permission denied", v(z_n, "WCG"));	// INP may insert only after GRANT
			// rows: INSERT, PROGRAM add (and add again), SQL, SQL_SET, the SQL1 loop, SQL_FILE
			ok(z_n, sql("SET{ABCD_CUSTOMER_CODE='C1', ABCD_CUSTOMER_NAME='One', ABCD_CUSTOMER_LIMIT=100};INSERT{%T}{ABCD_CUSTOMER_CODE,ABCD_CUSTOMER_NAME,ABCD_CUSTOMER_LIMIT};"
				+ "SET{ABCD_CUSTOMER_CODE='C2', ABCD_CUSTOMER_NAME='Two'};PROGRAM{%T}{ABCD_CUSTOMER_CODE}{ABCD_CUSTOMER_NAME}{2};PROGRAM{%T}{ABCD_CUSTOMER_CODE}{ABCD_CUSTOMER_NAME}{2} SET{WCD=_ERROR};"
				+ "SQL{UPDATE %T SET ABCD_CUSTOMER_LIMIT=5 WHERE ABCD_CUSTOMER_CODE>'C0'};SET{W0U=_SQL_COUNT_123};"
				+ "SQL_SET{WCN,W0L}{SELECT ABCD_CUSTOMER_NAME,ABCD_CUSTOMER_LIMIT FROM %T WHERE ABCD_CUSTOMER_CODE='C2'};"
				+ "SQL1{SELECT ABCD_CUSTOMER_CODE,ABCD_CUSTOMER_NAME FROM %T ORDER BY 1};L: SQL1_NEXT{WCK,WCM} JUMP{E}; SET{WCL+=WCK+WCM}; BACK{L}; E: SET{W0C=_SQL1_COUNT};"
				+ "SQL_FILE{E.CSV}{OT}{}{SELECT ABCD_CUSTOMER_CODE,ABCD_CUSTOMER_LIMIT FROM %T ORDER BY 1};"));
			Assert.Equal(new[] { "DATA COUNT[1]", "2", "Two", "5", "C1OneC2Two", "2" }, vs(z_n, "WCD", "W0U", "WCN", "W0L", "WCL", "W0C"));
			Assert.Equal(new[] { "C1,5", "C2,5" }, File.ReadAllLines(Path.Combine(z_n.path_s, v(z_n, "_SQL_FILE") + "E.CSV")));
			Assert.Equal("C1|One|5||C2|Two|5|", rows(t));
			// INSERT_FILE, then REPLACE_ALL makes U like T: C1 changed, C2 added, C3 cancelled; UPDATE from another table
			File.WriteAllText(Path.Combine(z_n.path_s, "in.csv"), "C1,Uno,1\nC3,\"Tres, x\",3\n");
			ok(z_n, sql("INSERT_FILE{%U}{ABCD_CUSTOMER_CODE,ABCD_CUSTOMER_NAME,ABCD_CUSTOMER_LIMIT}{%D/in.csv}{};"));
			Assert.Equal("C1|Uno|1||C3|Tres, x|3|", rows(u));
			ok(z_n, sql("REPLACE_ALL{%U}{%T}{ABCD_CUSTOMER_CODE}{ABCD_CUSTOMER_NAME,ABCD_CUSTOMER_LIMIT}{}{};"
				+ "UPDATE{%T}{ABCD_CUSTOMER_LIMIT}{I.ABCD_CUSTOMER_LIMIT+1}{%U I WHERE I.ABCD_CUSTOMER_CODE=O.ABCD_CUSTOMER_CODE};SET{W0U=_SQL_COUNT_123};"));
			// UPDATE joins T (alias O) to U (alias I) by code, so C1 and C2 get 5+1=6, seen in the
			// next check, and W0U is 2.
			Assert.Equal(new[] { "C1|One|5||C2|Two|5||C3|Tres, x|3|1", "2" }, new[] { rows(u), v(z_n, "W0U") });
			// PROGRAM change, cancel, cancel of a missing row, read
			ok(z_n, sql("SET{ABCD_CUSTOMER_CODE='C2', ABCD_CUSTOMER_NAME='Neu'};PROGRAM{%T}{ABCD_CUSTOMER_CODE}{ABCD_CUSTOMER_NAME}{3};"
				+ "SET{ABCD_CUSTOMER_CODE='C1'};PROGRAM{%T}{ABCD_CUSTOMER_CODE}{}{1};SET{ABCD_CUSTOMER_CODE='C9'};PROGRAM{%T}{ABCD_CUSTOMER_CODE}{}{1} SET{WCE=_ERROR};"
				+ "SET{ABCD_CUSTOMER_CODE='C2', ABCD_CUSTOMER_NAME=''};PROGRAM{%T}{ABCD_CUSTOMER_CODE}{ABCD_CUSTOMER_NAME}{0};"));
			// The cancelled C1 keeps its row with Z_CANCEL 1; the read of C2 replaces the '' just
			// set with Neu.
			Assert.Equal(new[] { "C1|One|6|1|C2|Neu|6|", "DATA COUNT[0]", "Neu" }, new[] { rows(t), v(z_n, "WCE"), v(z_n, "ABCD_CUSTOMER_NAME") });
		}
		finally { ok(z_n, sql(drop_s + "IF_TABLE_NOT{%T}SET{WCZ='gone'};")); }
		Assert.Equal("gone", v(z_n, "WCZ"));
		// SQL_REAL_TEST runs its own statement on REAL, then again on TEST (?_MX_ABCD? names each side's table)
		string c = "ABCD_CUSTOMER_TABLE WHERE ABCD_CUSTOMER_CODE='ENGT_RT'";
		try
		{
			ok(z_n, sql("SQL{UPDATE ?_MX_ABCD?ABCD_CUSTOMER_TABLE SET Z_LAST_JOB=' ' WHERE 1=0};SQL_REAL_TEST{INSERT INTO ?_MX_ABCD?ABCD_CUSTOMER_TABLE(ABCD_CUSTOMER_CODE) VALUES('ENGT_RT')};"));
			// sql_a holding 1|1 shows one ENGT_RT row in each schema.
			Assert.Equal(0, z_n.sql_n.sql_dbo_zzzz("SELECT (SELECT COUNT(*) FROM I_ZZ_R_M_ABCD." + c + "),(SELECT COUNT(*) FROM I_ZZ_T_M_ABCD." + c + ")"));
			Assert.Equal("1|1", string.Join("|", z_n.sql_n.sql_a.ToArray()));
		}
		finally { z_n.sql_n.sql_dbo_zzzz("DELETE FROM I_ZZ_R_M_ABCD." + c); z_n.sql_n.sql_dbo_zzzz("DELETE FROM I_ZZ_T_M_ABCD." + c); }
	}
}
