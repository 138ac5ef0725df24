/*
 * Supplies the PostgreSQL-specific parts to sql_db_l through Npgsql: connection, command, host
 * text, login string and error classification by SqlState.
 */
using System;
using Npgsql;

// PostgreSQL (Npgsql): Host=server_name_s, Database=postgres, the login folded to lower case as unquoted names are
public class sql_p_l : sql_db_l {
	public sql_p_l(z_l z_ni) : base(z_ni, "Npgsql", new NpgsqlConnection(), new NpgsqlCommand(), "Host=" + z_ni.server_name_s + ";Database=postgres;") {
		whole_b = true;
	}
	protected override string login_s(string user_id_si, string passwd_si) {
		// The user name is lower-cased before quoting. For example, Admin logs in as admin.
		return "Username=" + z_n.sql_char_s(user_id_si.ToLower()) + ";Password=" + z_n.sql_char_s(passwd_si) + ";Timeout=" + z_n.timeout_connect + ";";
	}
	protected override bool error_b(Exception e_ti) {
		if (false == e_ti is NpgsqlException) return false;
		// Only a PostgresException carries a SqlState. Other Npgsql errors get db_s plus ?, which
		// matches none of the categories below.
		z_n.db_error_s = db_s + (e_ti is PostgresException ? ((PostgresException)e_ti).SqlState : "?");
		if (true == z_n.equal_b(z_n.db_error_s, "P42P07", "P42710")) z_n.db_i_error_s = "EXIST";
		else if (true == z_n.equal_b(z_n.db_error_s, "P42P01", "P42704", "P42883")) z_n.db_i_error_s = "NOT_EXIST";
		else if (true == z_n.equal_b(z_n.db_error_s, "P23505")) z_n.db_i_error_s = "DUPLICATE_KEY";
		return true;
	}
}
