using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static screen_tests;

// The data-entry jobs ABCD010101, ABCD010103..06 of schema/*.sql as the window drives them: z_l.start_b, USER1 logs in,
// keys go to program_n.main_v as sc_l sends them, the screen is read back from paint_list_n (local PostgreSQL, Xvfb :99).
// INPUT writes to ABCD_ENTRY_TABLE, a scratch copy of the customer table made anew by each test that writes.
[Collection("entry")]
public class entry_tests
{
	const string CUSTOMER = "I_ZZ_R_M_ABCD.ABCD_CUSTOMER_TABLE", ENTRY = "I_ZZ_R_M_ABCD.ABCD_ENTRY_TABLE", SCRIPT_CUSTOMER = "?_MX_ABCD?ABCD_CUSTOMER_TABLE";

	static z_l start(string job_s, string table_s = null, params string[] line_sxi)
	{
		z_l z_n = screen_tests.start(job_s);
		if (null != table_s)
		{
			// the job's own script on another table (and lines after its PROGRAM=, "old|new" replaces): a new program reads it again
			for (int i = 2; i < z_n.program_a.Count; i += 3) z_n.program_a[i] = ((string)z_n.program_a[i]).Replace(SCRIPT_CUSTOMER, table_s);
			foreach (string l in line_sxi)
				if (l.Contains("|"))
					for (int i = 2; i < z_n.program_a.Count; i += 3) z_n.program_a[i] = ((string)z_n.program_a[i]).Replace(l.Split('|')[0], l.Split('|')[1]);
				else
					z_n.program_a.InsertRange(3, new[] { "0", "00015", l });
			z_n.program_a_max = z_n.program_a.Count;
			z_n.program_list_n.del_last_v();
			z_n.program_list_n.add_last_v();
			if (!z_n.program_n.read_etc_b() || !z_n.program_n.fetch_b())
				return z_n;
		}
		keys(z_n, "USER1\tuser1-pw\n");
		Assert.Equal("USER1", z_n.person_s);
		return z_n;
	}
	// ABCD_ENTRY_TABLE anew as its owner (DBO of ABCD): the customer table's columns and keys, its 3 sample rows, INPUT's grants
	static z_l scratch()
	{
		z_l z_n = start("ABCD010101");
		foreach (string s in new[] { "DROP TABLE IF EXISTS " + ENTRY, "CREATE TABLE " + ENTRY + "(LIKE " + CUSTOMER + " INCLUDING ALL)",
			"INSERT INTO " + ENTRY + " SELECT * FROM " + CUSTOMER + " WHERE ABCD_CUSTOMER_CODE IN('C0000001','C0000002','C0000003')",
			"GRANT SELECT,INSERT,UPDATE ON " + ENTRY + " TO I_ZZ_R_I_ABCD" })
			Assert.True(0 == z_n.sql_n.sql_usr(s, "DBO"), z_n.err_s);
		return z_n;
	}
	static string rows(z_l z_n, string where_s)
	{
		ArrayList a = new ArrayList();
		Assert.True(0 == z_n.sql_n.sql_usr(a, "SELECT ABCD_CUSTOMER_CODE,ABCD_CUSTOMER_NAME,ABCD_CUSTOMER_LIMIT,CASE WHEN Z_CANCEL=' ' THEN '' ELSE 'X' END FROM "
			+ ENTRY + " WHERE " + where_s + " ORDER BY 1", "DBO"), z_n.err_s);
		return string.Join("|", Array.ConvertAll(a.ToArray(), o => ((string)o).Trim()));
	}
	// the first column of each listed row
	static string codes(z_l z_n)
	{
		program_l p = z_n.program_n;
		return string.Join(",", Enumerable.Range(0, p.sql_record_cnt_ix[0]).Select(i => (string)p.sql0_a[i * p.sql_column_cnt_ix[0]]));
	}

	[Fact]
	public void output_list_filters_on_its_criteria_pages_and_runs_the_row_sections()
	{
		// ABCD010101: the SET field's section sets its @WHERE, ?_WHERE1? filters
		z_l a_n = start("ABCD010101");
		keys(a_n, "C0000002\n");
		Assert.Equal("C0000002,C0000003", codes(a_n));
		// ABCD010103, LINE=2: From C0000002 gives one page, the SQL and COLOR sections ran for each shown row
		z_l z_n = start("ABCD010103");
		keys(z_n, "C0000002\n\n");
		Assert.Equal(new[] { "C0000002,C0000003", "2", "C0000003" }, new[] { codes(z_n), v(z_n, "W0_ROWS"), v(z_n, "W_ZERO") });
		Assert.EndsWith("PAGE 1/1", screen(z_n, 3));
		// Name LIKE %a% and no From: 3 rows in 2 pages; PageDown/PageUp and the scroll bar move through them
		keys(z_n, Keys.Home, "\b\b\b\b\b\b\b\b\na\n");
		Assert.Equal(new[] { " WHERE(A.ABCD_CUSTOMER_CODE>=' ')", " AND  (A.ABCD_CUSTOMER_NAME LIKE '%a%')" }, new[] { v(z_n, "_WHERE1"), v(z_n, "_WHERE2") });
		Assert.Equal(new[] { "C0000001 Alpha Trading", "C0000002 Beta Foods" }, new[] { screen(z_n, 7).Substring(0, 22), screen(z_n, 8).Substring(0, 19) });
		Assert.EndsWith("PAGE 1/2", screen(z_n, 3));
		Assert.Equal(new[] { 3, 2 }, new[] { z_n.sc_n.ybar_n.Maximum, z_n.sc_n.ybar_n.LargeChange });
		keys(z_n, Keys.PageDown);
		Assert.Equal(new[] { "C0000003 Gamma Tools", "" }, new[] { screen(z_n, 7).Substring(0, 20), screen(z_n, 8) });
		Assert.EndsWith("PAGE 2/2", screen(z_n, 3));
		Assert.Equal(2, z_n.sc_n.ybar_n.Value);
		keys(z_n, Keys.PageUp);
		Assert.EndsWith("PAGE 1/2", screen(z_n, 3));
		z_n.program_n.scroll_y_page_down_v(2);	// the scroll bar's LargeIncrement
		Assert.Equal("C0000003 Gamma Tools", screen(z_n, 7).Substring(0, 20));
		Assert.Equal("8", v(z_n, "W0_ROWS"));	// 2 + 2 on page 1, 1 on page 2, 2 back on page 1, 1 on page 2
	}

	[Fact]
	public void input_adds_changes_checks_and_cancels_rows_with_their_messages()
	{
		scratch();
		z_l z_n = start("ABCD010104", ENTRY);
		keys(z_n, "\n");
		Assert.Equal(new[] { "C0000001,C0000002,C0000003", "PAGE 1/2" }, new[] { codes(z_n), screen(z_n, 3).Trim() });
		// record 4, the empty line: 2 adds (the STOP sections pass), the cursor goes on to record 5 on page 2
		keys(z_n, Keys.Down, Keys.Down, Keys.Down, "2\nE9000001\nEpsilon\n100000\n20240102\n");
		Assert.Equal(new[] { "E9000001|Epsilon|100000|", "PAGE 2/2" }, new[] { rows(z_n, "ABCD_CUSTOMER_CODE='E9000001'"), screen(z_n, 3).Trim() });
		keys(z_n, Keys.Up);
		Assert.StartsWith("Added        E9000001 Epsilon", screen(z_n, 10));
		keys(z_n, "3\n\t\b\b\b\b\b\b\bEpsilon Ltd\n\n\n", Keys.Up);
		Assert.Equal("E9000001|Epsilon Ltd|100000|", rows(z_n, "ABCD_CUSTOMER_CODE='E9000001'"));
		Assert.StartsWith("Changed", screen(z_n, 10));
		keys(z_n, "0\n\n\n\n\n", Keys.Up);
		Assert.StartsWith("OK ", screen(z_n, 10));
		keys(z_n, "1\n\n\n\n\n", Keys.Up);
		Assert.StartsWith("Cancelled", screen(z_n, 10));
		Assert.Equal("E9000001|Epsilon Ltd|100000|X", rows(z_n, "ABCD_CUSTOMER_CODE='E9000001'"));
		// Esc, Esc: back to the criteria, the person's name stays on line 1
		keys(z_n, "\u001b\u001b");
		Assert.Equal("SET", z_n.program_n.now_kind_s);
		Assert.StartsWith("Sample user", screen(z_n, 1));
	}

	[Fact]
	public void input_refuses_a_duplicate_a_missing_row_a_value_not_in_check1_and_rolls_back_a_failing_stop_after()
	{
		scratch();
		z_l z_n = start("ABCD010104", ENTRY);
		keys(z_n, "\n", Keys.Down, Keys.Down, Keys.Down, "2\nC0000002\nDup\n100000\n\n");
		Assert.Equal(new[] { "Already exists", "Already ex" }, new[] { screen(z_n, 2).Trim(), screen(z_n, 10).Substring(0, 10) });
		keys(z_n, "\u001b\u001b3\nE9000099\nMissing\n\n\n");
		Assert.Equal(new[] { "Not found", "Not found" }, new[] { screen(z_n, 2).Trim(), screen(z_n, 10).Substring(0, 9) });
		keys(z_n, "\u001b\u001b2\nE9000002\n\n5\n");
		Assert.Equal("\"CUSTOMER_LIMIT\"=\"5\" is not in CHECK1(0,100000,120000,500000,1000000)", screen(z_n, 2).Trim());
		// STOP_BEFORE refuses the empty name; STOP_AFTER finds a limit over 500,000 after the INSERT: ROLLBACK
		keys(z_n, "\b100000\n\n");
		Assert.Equal("Name is empty", screen(z_n, 2).Trim());
		keys(z_n, "\u001b\u001b2\nE9000002\nEta\n1000000\n\n");
		Assert.Equal(new[] { "Over 500,000 needs approval", "Error" }, new[] { screen(z_n, 2).Trim(), screen(z_n, 10).Substring(0, 5) });
		// the COMMIT fails (a deferred key on the name): an error, not "Added"
		Assert.True(0 == z_n.sql_n.sql_usr("ALTER TABLE " + ENTRY + " ADD UNIQUE(ABCD_CUSTOMER_NAME) DEFERRABLE INITIALLY DEFERRED", "DBO"), z_n.err_s);
		keys(z_n, "\u001b\u001b2\nE9000003\nBeta Foods\n100000\n\n");
		Assert.Equal(new[] { "23505: duplicate key", "Error" }, new[] { screen(z_n, 2).Trim().Substring(0, 20), screen(z_n, 10).Substring(0, 5) });
		Assert.Equal("C0000002|Beta Foods|120000|", rows(z_n, "ABCD_CUSTOMER_CODE IN('C0000002','E9000002','E9000003','E9000099')"));
	}

	[Fact]
	public void control_options_stop_commands_pages_the_write_and_sql_errors_as_their_code_says()
	{
		scratch();
		// CONTROL=2: no add at _START, no extra page for new rows
		z_l z_n = start("ABCD010104", ENTRY, "CONTROL=2");
		keys(z_n, "\n", Keys.Down, Keys.Down, Keys.Down, "2");
		Assert.Equal(new[] { "", "PAGE 1/1" }, new[] { ((data_l)z_n.program_n.data_a[0]).data_s, screen(z_n, 3).Trim() });
		// CONTROL=PROGRAM: the row's message but no built-in write
		z_n = start("ABCD010104", ENTRY, "CONTROL=PROGRAM");
		keys(z_n, "\n", Keys.Down, Keys.Down, Keys.Down, "2\nE9000005\nZeta\n100000\n\n", Keys.Up);
		Assert.Equal(new[] { "Added", "" }, new[] { screen(z_n, 10).Substring(0, 5), rows(z_n, "ABCD_CUSTOMER_CODE='E9000005'") });
		// CONTROL=1_TABLE: no cancel while another table of ABCD (the customer table) has the key alive
		z_n = start("ABCD010104", ENTRY, "CONTROL=1_TABLE");
		keys(z_n, "\n", Keys.Down, "1\n\n\n\n\n");
		Assert.Equal(new[] { "1_TABLE(ABCD_CUSTOMER_TABLE) COUNT(1)", "C0000002|Beta Foods|120000|" }, new[] { screen(z_n, 2).Trim(), rows(z_n, "ABCD_CUSTOMER_CODE='C0000002'") });
		// a list query error ends the program (Esc only), with CONTROL=ERROR_SQL it is an error the user goes on from
		z_n = start("ABCD010104", ENTRY, "ORDER BY 1|ORDER BY 9");
		keys(z_n, "\n");
		Assert.Equal(z_n.SW_ABORT, z_n.sw_err);
		// a failing BEGIN ends it too, its error on the screen
		z_n = start("ABCD010104", ENTRY, "=ERROR{Begin refuses};", "BEGIN");
		Assert.Equal(new object[] { z_n.SW_ABORT, "Begin refuses" }, new object[] { z_n.sw_err, screen(z_n, 2).Trim() });
		z_n = start("ABCD010104", ENTRY, "ORDER BY 1|ORDER BY 9", "CONTROL=ERROR_SQL");
		keys(z_n, "\nC");
		Assert.Equal(new object[] { z_n.SW_OFF, "C" }, new object[] { z_n.sw_err, v(z_n, "A.ABCD_CUSTOMER_CODE") });
		// CONTROL=SQL_* (another login for the list query) only on a menu of permission ZZZZ
		z_n = start("ABCD010104", ENTRY, "CONTROL=SQL_OUT");
		Assert.Equal(new object[] { "\"CONTROL=SQL_OUT\" is not right(PERMISSION ABCD)", z_n.SW_ABORT }, new object[] { z_n.err_s, z_n.sw_err });
	}

	[Fact]
	public void not_card_runs_begin_its_dictionary_checks_field_sections_and_end()
	{
		z_l z_n = start("ABCD010101");
		string keep_s = z_n.sql_n.m_real_dbo_zzzzzz_s() + "_KEEP_TABLE WHERE ZZZZZZ_NAME='ABCD_CARD_LAST' AND ZZZZZZ_COMPUTER=" + z_n.sql_char_s(z_n.computer_s);
		Assert.Equal(0, z_n.sql_n.sql_dbo_zzzz("DELETE FROM " + keep_s));
		// BEGIN: the last customer kept (none) and a quantity; the LISTBOX2 customer offers its list on the message line
		z_n = start("ABCD010105");
		Assert.Equal(new[] { "", "1", "C0000001 Alpha Trading | C0000002 Beta Foods | C0000003 Gamma Tools" }, new[] { v(z_n, "ABCD_ORDER_CUSTOMER"), v(z_n, "W_QTY"), screen(z_n, 2).Trim() });
		// a code the customer table lacks is refused; Down picks, Enter takes the pick's comment into S1.ABCD_CUSTOMER_NAME (the dictionary's section)
		keys(z_n, "C0000009\n");
		Assert.Equal("\"Customer\"=\"C0000009\" is not in CHECK2", screen(z_n, 2).Trim());
		keys(z_n, "\b\b\b\b\b\b\b\b", Keys.Down, Keys.Down);
		Assert.Equal("C0000002 Beta Foods (2/3)", screen(z_n, 2).Trim());
		keys(z_n, "\n");
		Assert.Equal("Beta Foods", v(z_n, "S1.ABCD_CUSTOMER_NAME"));
		keys(z_n, "Q\n");
		Assert.Equal("\"Kind\"=\"Q\" is not in CHECK1(N,R,X)", screen(z_n, 2).Trim());
		keys(z_n, "\bN\nCHEQ\n");
		Assert.Equal("\"Payment\"=\"CHEQ\" is not in CHECK2", screen(z_n, 2).Trim());
		keys(z_n, "\b\b\b\bBANK\n\b3\n");
		Assert.Equal(new[] { "BANK", "300" }, new[] { v(z_n, "ABCD_ORDER_PAY"), v(z_n, "W_TOTAL") });
		// Done Y: EXIT{_END}, END keeps the customer, the program is gone
		keys(z_n, "Y\n");
		Assert.Null(z_n.program_n);
		Assert.Equal(0, z_n.sql_n.sql_dbo_zzzz("SELECT ZZZZZZ_KEEP FROM " + keep_s));
		Assert.Equal("C0000002", ((string)z_n.sql_n.sql_a[0]).Trim());
	}

	[Fact]
	public void chain_goes_to_the_card_with_the_row_values_and_back_to_the_next_row()
	{
		// CONTROL=0,BEGIN_ENTER: the list at once; 0 Enter on record 2 runs START's EXIT{+1}
		z_l z_n = start("ABCD010106");
		program_l first_n = z_n.program_n;
		Assert.Equal("C0000001,C0000002,C0000003", codes(z_n));
		keys(z_n, Keys.Down, "0\n");
		Assert.Equal(new object[] { 2, "NOT", "C0000002", "Beta Foods", "W_NOTE" },
			new object[] { z_n.program_list_n.a.Count, z_n.program_n.program_s, v(z_n, "ABCD_CUSTOMER_CODE"), v(z_n, "ABCD_CUSTOMER_NAME"), ((data_l)z_n.program_n.now_a[z_n.program_n.now_cnt]).name_s });
		Assert.Equal("Code  C0000002 Beta Foods", screen(z_n, 4));
		// the note's EXIT{-1}: back to the list, which carries on after its START section to record 3
		keys(z_n, "call\n");
		Assert.Same(first_n, z_n.program_n);
		Assert.Equal(new object[] { 1, "START", first_n.line_start + 3 }, new object[] { z_n.program_list_n.a.Count, first_n.now_kind_s, first_n.caret_line });
	}
}
