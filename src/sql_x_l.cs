/*
 * Supplies ODBC-specific parts to sql_db_l for the DSN named by server_name_s. The connect timeout
 * is set on the connection object, and errors are classified by SQLState.
 */
using System;
using System.Data.Odbc;

// ODBC (any other db letter): the data source is the DSN named server_name_s
public class sql_x_l : sql_db_l {
	public sql_x_l(z_l z_ni) : base(z_ni, "Odbc", new OdbcConnection() { ConnectionTimeout = z_ni.timeout_connect }, new OdbcCommand(), "DSN=" + z_ni.server_name_s + ";") { }
	protected override string login_s(string user_id_si, string passwd_si) {
		// The builder applies ODBC quoting to user and password instead of sql_char_s. The
		// trailing semicolon lets more settings follow.
		return new OdbcConnectionStringBuilder { ["UID"] = user_id_si, ["PWD"] = passwd_si }.ConnectionString + ";";
	}
	protected override bool error_b(Exception e_ti) {
		OdbcException e = e_ti as OdbcException;
		string					state_s = "";
		if (null == e) return false;
		z_n.db_error_s = db_s + "?";
		if (0 < e.Errors.Count) {
			z_n.db_error_s = db_s + e.Errors[0].NativeError.ToString();
			state_s = e.Errors[0].SQLState;
		}
		// The classification uses the first error's SQLState without the db_s letter, so it does
		// not depend on db_s. With no errors, state_s stays empty and db_error_s keeps ?.
		if (true == z_n.equal_b(state_s, "42S01", "42S11", "42P07", "42710")) z_n.db_i_error_s = "EXIST";
		else if (true == z_n.equal_b(state_s, "42S02", "42S12", "42P01", "42704")) z_n.db_i_error_s = "NOT_EXIST";
		else if (true == z_n.equal_b(state_s, "23000", "23505")) z_n.db_i_error_s = "DUPLICATE_KEY";
		return true;
	}
}
