using System.Collections;
using System.IO;
using Xunit;

// sql_l over the local servers loaded by schema/load.sh: P PostgreSQL, L MariaDB, X (any other letter) ODBC DSN "localhost".
public class sql_tests
{
	// scratch tables are named by driver and process, so that runs side by side keep apart
	static readonly string run_s = System.Diagnostics.Process.GetCurrentProcess().Id.ToString();
	// as the start sets z_l up: db letter and names, system ZZ, server, the .I passwords, language EN
	static z_l start(string db)
	{
		z_l z_n = new z_l();
		z_n.db_s = db; z_n.db_n.set_b(db, "ZZ", "");
		z_n.system_s = "ZZ"; z_n.server_name_s = "localhost";
		z_n.password_real_s = "ACAE63B1C7454E74"; z_n.password_test_s = "0EDEC44622570AC7";
		z_n.lang_system_s = z_n.lang_s = "EN";
		z_n.path_s = Path.Combine(Path.GetTempPath(), "enterprise_sql_" + Path.GetRandomFileName());
		Directory.CreateDirectory(z_n.path_s);
		z_n.sql_n = new sql_l(z_n);
		return z_n;
	}
	static string schema_s(string db, string permission_si) { return ("L" == db ? "i_zz_r_m_" + permission_si.ToLower() : "I_ZZ_R_M_" + permission_si) + "."; }
	static void ok(z_l z_n, int rc) { Assert.True(0 == rc, rc + ":" + z_n.err_s + " " + z_n.db_error_s); }
	static int dbo(z_l z_n, ArrayList a, string sql_si) { return z_n.sql_n.sql(a, "SQL", "REAL", "DBO", "ABCD", sql_si, "", "", ""); }

	[Theory, InlineData("P"), InlineData("L"), InlineData("X")]
	public void select_flattens_rows_and_file_writes_csv(string db)
	{
		z_l z_n = start(db); ArrayList a = new ArrayList();
		string from_s = " FROM " + schema_s(db, "ABCD") + "ABCD_CUSTOMER_TABLE ";
		ok(z_n, z_n.sql_n.sql(a, "SQL", "REAL", "OUT", "ABCD",
			"SELECT ABCD_CUSTOMER_CODE,ABCD_CUSTOMER_NAME,ABCD_CUSTOMER_LIMIT,ABCD_CUSTOMER_DATE,Z_CANCEL" + from_s + "ORDER BY 1", "", "", ""));
		Assert.Equal(new object[] { "C0000001", "Alpha Trading", "500000", "20200401", "", "C0000002", "Beta Foods", "120000", "20211015", "",
			"C0000003", "Gamma Tools", "0", "", "" }, a.ToArray());
		Assert.Equal(new[] { 3, 5, 4 }, new[] { z_n.db_record_cnt, z_n.db_column_cnt, z_n.db_cancel });
		// FILE: under path_s, .CSV separated and quoted; the list is left as it was
		ok(z_n, z_n.sql_n.sql(a, "FILE", "REAL", "OUT", "ABCD",
			"SELECT ABCD_CUSTOMER_CODE,'a,\"b\"',ABCD_CUSTOMER_LIMIT" + from_s + "WHERE ABCD_CUSTOMER_LIMIT>0 ORDER BY 1", "t.CSV", "", ""));
		Assert.Equal(15, a.Count);
		Assert.Equal(new[] { "C0000001,\"a,\"\"b\"\"\",500000", "C0000002,\"a,\"\"b\"\"\",120000" }, File.ReadAllLines(Path.Combine(z_n.path_s, "t.CSV")));
		// a binary column is two hex digits a byte: 01 0C and 10 0C differ
		ok(z_n, dbo(z_n, a, "L" == db ? "SELECT X'010C',X'100C'" : "SELECT CAST('\\x010c' AS BYTEA),CAST('\\x100c' AS BYTEA)"));
		Assert.Equal(new object[] { "010C", "100C" }, a.ToArray());
	}

	[Theory, InlineData("P"), InlineData("L"), InlineData("X")]
	public void transaction_rollback_commit_duplicate_key_missing_table(string db)
	{
		z_l z_n = start(db), other_n = start(db); ArrayList a = new ArrayList();
		string t = schema_s(db, "ABCD") + "ABCD_SQLT_" + db + run_s + "_TABLE";
		dbo(z_n, a, "DROP TABLE " + t);
		try {
		ok(z_n, dbo(z_n, a, "CREATE TABLE " + t + "(K CHAR(8) NOT NULL PRIMARY KEY" + ("P" == db ? " DEFERRABLE INITIALLY DEFERRED)" : ")")));
		foreach (string end_s in new[] { "ROLLBACK TRANSACTION", "ROLLBACK", "COMMIT TRANSACTION" })
		{
			ok(z_n, dbo(z_n, a, "BEGIN TRANSACTION"));
			ok(z_n, dbo(z_n, a, "INSERT INTO " + t + " VALUES('" + end_s[0] + "')"));
			ok(z_n, dbo(z_n, a, end_s));
		}
		ok(other_n, dbo(other_n, a, "SELECT K FROM " + t));	// another connection sees the committed row only
		Assert.Equal(new object[] { "C" }, a.ToArray());
		Assert.Equal(5, dbo(z_n, a, "INSERT INTO " + t + " VALUES('C')"));
		Assert.Equal("DUPLICATE_KEY", z_n.db_i_error_s);
		if ("P" == db)	// a commit that fails (the deferred key) is an error, also the one a change of user makes
			foreach (string end_s in new[] { "COMMIT TRANSACTION", "SELECT 1" })
			{
				ok(z_n, dbo(z_n, a, "BEGIN TRANSACTION"));
				ok(z_n, dbo(z_n, a, "INSERT INTO " + t + " VALUES('C')"));
				Assert.Equal(5, "SELECT 1" == end_s ? z_n.sql_n.sql(a, "SQL", "REAL", "OUT", "ABCD", end_s, "", "", "") : dbo(z_n, a, end_s));
				Assert.Equal("DUPLICATE_KEY", z_n.db_i_error_s);
			}
		// the second statement's error leaves no reader open: the connection takes the next statement
		Assert.Equal(5, dbo(z_n, a, "SELECT 1; SELECT K FROM " + t + "_NONE"));
		ok(z_n, dbo(z_n, a, "UPDATE " + t + " SET K=K; SELECT 1; SELECT 2"));
		if ("X" != db) Assert.Equal(1, z_n.db_affected_cnt);	// psqlODBC counts the rows of a SELECT too
		ok(z_n, dbo(z_n, a, "DROP TABLE " + t));
		Assert.Equal(5, dbo(other_n, a, "SELECT K FROM " + t));
		Assert.Equal("NOT_EXIST", other_n.db_i_error_s);
		Assert.StartsWith(db, other_n.db_error_s);
		Assert.Equal("SELECT K FROM " + t, other_n.err3_s);
		} finally { z_n.sql_n.sql_close_v(1, 0); dbo(z_n, a, "DROP TABLE " + t); }
	}

	// DDL runs through sql_usr as the DBO of z_n.sql_permission_s(): ZZZZ while no program sets one
	[Theory, InlineData("P"), InlineData("L")]
	public void create_table_index_get_table_grant_all_drop_index(string db)
	{
		z_l z_n = start(db); sql_l s = z_n.sql_n; ArrayList a = new ArrayList();
		string t = schema_s(db, "ZZZZ") + "ZZZZ_SQLT_" + db + run_s + "_TABLE", drop_s = "DROP TABLE " + t + ("P" == db ? " CASCADE" : "");
		s.sql_usr(drop_s, "DBO");
		try {
		string data_s = "ABCD_CUSTOMER_NAME,*,ZZZZ_AMOUNT,D,9,2,ZZZZ_NOTE,V,20";
		ok(z_n, s.create_table(t, "ABCD_CUSTOMER_CODE,*", data_s, "", "DBO", "CREATE_TABLE"));
		Assert.Equal(5, s.create_table(t, "ABCD_CUSTOMER_CODE,*", data_s, "", "DBO", "CREATE_TABLE"));
		Assert.Equal("EXIST", z_n.db_i_error_s);
		ok(z_n, s.create_index(t, "1", "ZZZZ_NOTE,ABCD_CUSTOMER_NAME", "", "DBO"));
		ok(z_n, s.create_index(t, "2", "ZZZZ_AMOUNT", "U", "DBO"));
		Assert.Equal(5, s.create_index(t, "10", "ZZZZ_NOTE", "", "DBO"));
		Assert.Contains("9 Over", z_n.err_s);

		ok(z_n, s.get_table(t, 1, "DBO"));	// 7 a column: name, type, length1, length2, default, null, key no
		Assert.Equal(7 * 12, s.table_a.Count);
		int i = s.table_a.IndexOf("ZZZZ_AMOUNT");
		Assert.Equal(new object[] { "DECIMAL", "9", "2" }, s.table_a.GetRange(i + 1, 3).ToArray());
		Assert.Equal("0", s.table_a[s.table_a.IndexOf("ABCD_CUSTOMER_CODE") + 6]);
		Assert.Equal("", s.table_a[i + 6]);
		Assert.Equal(new object[] { "0", "0", "ABCD_CUSTOMER_CODE", "1", "1", "ZZZZ_NOTE", "1", "2", "ABCD_CUSTOMER_NAME", "2", "0", "ZZZZ_AMOUNT" },
			s.index_a.ToArray());

		string insert_s = "INSERT INTO " + t + "(ABCD_CUSTOMER_CODE) VALUES('X')";
		if ("P" == db) Assert.Equal(5, s.sql(a, "SQL", "REAL", "OUT", "ZZZZ", "SELECT * FROM " + t, "", "", ""));	// MariaDB keeps table grants past DROP TABLE
		s.define_table_b(t, "DBO");
		ok(z_n, s.grant_all(t, "", "", "DBO", 1));
		ok(z_n, s.sql(a, "SQL", "REAL", "OUT", "ZZZZ", "SELECT * FROM " + t, "", "", ""));
		Assert.Equal(5, s.sql(a, "SQL", "REAL", "OUT", "ZZZZ", insert_s, "", "", ""));
		ok(z_n, s.sql(a, "SQL", "REAL", "INP", "ZZZZ", insert_s, "", "", ""));

		ok(z_n, s.drop_index(t, 1, 1, "DBO"));
		Assert.Equal(5, s.drop_index(t, 1, 1, "DBO"));	// DROP_INDEX takes a missing index as done
		Assert.Equal("NOT_EXIST", z_n.db_i_error_s);
		Assert.Equal(5, s.drop_object(t.Replace("_TABLE", "_VIEW"), "VIEW", "DBO"));	// so does DROP_OBJECT a missing view
		Assert.Equal("NOT_EXIST", z_n.db_i_error_s);
		ok(z_n, s.drop_index(t, 0, 1, "DBO"));
		ok(z_n, s.get_table(t, 1, "DBO"));
		Assert.Equal(new object[] { "2", "0", "ZZZZ_AMOUNT" }, s.index_a.ToArray());
		} finally { s.sql_usr(drop_s, "DBO"); }
	}

	// Firebird (no server here): a connect that failed leaves the class closed, so the next call connects again
	[Fact]
	public void firebird_connect_failure_is_tried_again()
	{
		z_l z_n = start("D"); z_n.instance_s = "/tmp";
		sql_d_l d_n = new sql_d_l(z_n);
		for (int i = 0; i < 2; i++) Assert.Equal(5, d_n.sql(new ArrayList(), "SQL", "U", "p", "SELECT 1 FROM RDB$DATABASE", "", "", ""));
	}
}
