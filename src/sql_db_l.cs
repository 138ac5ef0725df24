/*
 * Holds the SQL body shared by driver subclasses. The constructor takes a ready DbConnection and
 * DbCommand plus the connection-string prefix. Each subclass supplies login_s for the login part
 * and error_b to map its own exceptions. sql keeps one connection open across calls, reconnects on
 * a user change, treats BEGIN TRAN, COMMIT and ROLLBACK itself, and otherwise reads every result
 * set into data_ai or a CSV file. It returns 0 on success and 5 on failure, with details in z_n's
 * error fields.
 */
using System;
using System.Collections; 

using System.Data.Common;

// OP-NAME	1		SQL
// OP-NAME	2		FILE filename
// OP-NAME	3		FILE2 filespec & encode, add
/// <summary>The body of sql_p_l, sql_x_l and sql_o_l over System.Data.Common: each gives its connection, login and error mapping</summary>
public abstract class sql_db_l {
	protected z_l				z_n;
	private int					i, column, sw_file;					
	private string				out_s, sep_s, name_s		;
	private DbConnection		Connection_n;
	private DbTransaction		Transaction_n;
	private DbCommand			Command_n;
	private DbDataReader		DataReader_n;
	private write_l				write_n;
	/// <summary>
	/// sw is OFF with no connection, ON when open, and TRANSACTION while Transaction_n is active.
	/// </summary>
	private int						sw = 0;
	private int						OFF = 0, ON = 1, TRANSACTION = 2;
	private string					user_id_s = "", connection_s = "";
	protected string				db_s = "";
	/// <summary>the driver counts RecordsAffected over the whole command (Npgsql), not a result each</summary>
	protected bool					whole_b = false;
	protected sql_db_l(z_l z_ni, string name_si, DbConnection connection_ni, DbCommand command_ni, string connection_si) {
		z_n = z_ni;
		write_n = new write_l(z_n);
		Command_n = command_ni;
		Connection_n = connection_ni;
		db_s = z_n.db_s;
		Command_n.CommandTimeout = z_n.timeout_sql;

		connection_s = connection_si;
		name_s = name_si;
		sw = OFF;
	}
	/// <summary>the login part of the connection string</summary>
	protected abstract string login_s(string user_id_si, string passwd_si);
	/// <summary>the driver's own exception: db_error_s and db_i_error_s from it; false for any other</summary>
	protected abstract bool error_b(Exception e_ti);
	//SQL
	public int sql(ArrayList data_ai, string command_si, string user_id_si, string passwd_si, string sql_si, string file_si, string add_si, string encode_si) {
		int						a = 0;
		bool					read_b;
		z_n.db_cancel = -1;
		z_n.db_error_s = "";
		z_n.db_i_error_s = "";
		if ("SQL" == command_si) data_ai.Clear();
		// User change
		if (OFF != sw && user_id_si != user_id_s) {
			a = transaction(z_n.COMMIT); close_v(z_n.COMMIT);
			if (0 != a) goto END;
		}
		user_id_s = user_id_si;
		if (OFF == sw) {
			try {
				Connection_n.ConnectionString = connection_s + login_s(user_id_si, passwd_si);
			} catch (Exception e) {
				error_v(e, "ConnectionString/"); goto END;
			}
			try {
				Connection_n.Open();
			} catch (Exception e) {
				// A failed Open is followed by Close, so the connection is closed while sw stays
				// OFF.
				Connection_n.Close();
				error_v(e, "Open()"); goto END;
			}
			sw = ON;
		}
		if (true == command_si.StartsWith("FILE2")) {
			sw_file = ON; 
			if (false == write_n.open_b(file_si, add_si, encode_si)) goto END;
		}
		else if (true == command_si.StartsWith("FILE")) {
			sw_file = ON;
			if (false == write_n.open_b(z_n.path_s + z_n.DIR_S + file_si, add_si, encode_si)) goto END;
		}
		else sw_file = OFF;
		string up_s;
		up_s = sql_si.ToUpper();
		// Only BEGIN followed by TRAN is handled here, and other BEGIN statements fall through and
		// run as SQL.
		if (true == up_s.StartsWith("BEGIN ")) {
			for (i = 6; i < sql_si.Length; i++) if (' ' != sql_si[i]) break;
			if (true == up_s.Substring(i).StartsWith("TRAN")) {
				if (ON == sw) {
					Transaction_n = Connection_n.BeginTransaction();
					Command_n.Transaction = Transaction_n;
					sw = TRANSACTION;
				}
				goto EXIT;
			}
		}
		if (true == (up_s + " ").StartsWith("COMMIT ")) {
			if (0 != transaction(z_n.COMMIT)) goto END;
			goto EXIT;
		}
		else if (true == (up_s + " ").StartsWith("ROLLBACK ")) {
			if (0 != transaction(1)) goto END;
			goto EXIT;
		}
		else {
			z_n.sql_s = sql_si;
			Command_n.CommandText = sql_si;
			Command_n.Connection = Connection_n;
			try {
				DataReader_n = Command_n.ExecuteReader();
			} catch (Exception e) {
				error_v(e, "ExecuteReader()"); goto END;
			}
			// MULTI-RESULT
			z_n.db_affected_cnt = z_n.db_column_cnt = z_n.db_record_cnt = 0; z_n.db_error_s = "";
			do {
				z_n.db_column_cnt = DataReader_n.FieldCount; z_n.db_cancel = -1;
				for (i = 0; i < z_n.db_column_cnt; i++) {
					// Names are compared upper-cased, so z_cancel also matches.
					if ("Z_CANCEL" == DataReader_n.GetName(i).ToUpper()) {
						z_n.db_cancel = i; break;
					}
				}
				// Per-result counts add up. With whole_b set, the latest count replaces the sum,
				// so counts 3 then 5 leave 5 rather than 8.
				z_n.db_affected_cnt = (whole_b ? 0 : z_n.db_affected_cnt) + ((0 <= DataReader_n.RecordsAffected) ? DataReader_n.RecordsAffected : 0);
				do {
					if (0 != z_n.sql_limit && z_n.sql_limit <= z_n.db_record_cnt) {		// GET-FIRST-N
						DataReader_n.Close(); goto EXIT;
					}
					try {
						read_b = DataReader_n.Read();
					} catch (Exception e) {
						error_v(e, "Read()"); goto XEND;
					}
					if (false == read_b) {
						try {
							if (true == DataReader_n.NextResult()) break;
						} catch (Exception e) {
							error_v(e, "NextResult()"); goto XEND;
						}
						DataReader_n.Close(); goto EXIT;
					}
					z_n.db_record_cnt ++; column = 0; out_s = "";
					while (column < z_n.db_column_cnt) {
						if (true == DataReader_n.IsDBNull(column)) up_s = "";
						else if (typeof(DateTime) == DataReader_n.GetFieldType(column)) {	// date, timestamp, timestamptz
							up_s = z_n.datetime_s(DataReader_n.GetDateTime(column), 0);
							if ("DATE" == DataReader_n.GetDataTypeName(column).ToUpper()) up_s = up_s.Substring(0, 8);
						}
						else {
							up_s = DataReader_n.GetValue(column).ToString().TrimEnd();
							if ("System.Byte[]" == up_s) {
								up_s = "";
								foreach(byte j in (byte[])DataReader_n.GetValue(column)) up_s += j.ToString("X2");
							}
						}
						column ++;
						if (OFF == sw_file) data_ai.Add(up_s);
						else {
							out_s += z_n.csv_out_s(ref sep_s, up_s, file_si);
							if (column != z_n.db_column_cnt) out_s += sep_s;
							else if (false == write_n.write_b(out_s)) goto XEND;
						}
					}
				} while (true);
			} while (true);
			// XEND closes the reader after a read, NextResult or write failure and falls into END.
			// Connect and ExecuteReader failures jump to END directly.
			XEND: ;
			try { DataReader_n.Close(); } catch (Exception) { }	// else the connection stays busy
		}
		END: ;
		// END sets the failure code 5. EXIT, reached directly on success, closes the output file
		// and clears sql_limit so GET-FIRST-N lasts one call.
		a = 5;
		if (0 == z_n.sw_cgi) z_n.err3_s = sql_si; else z_n.err3_s = ""; 
		EXIT: ;
		write_n.close_v();
		z_n.sql_limit = 0; // GET-FIRST-N
		return a;
	}
	/// <summary>the driver's error by error_b; any other as name_s/at_si, db_error_s db_s + "?" when db_bi</summary>
	private void error_v(Exception e_ti, string at_si, bool db_bi = true) {
		// err_s and ERROR are set first so error_b can keep or replace them. Only non-driver
		// exceptions get the name_s/at_si prefix.
		z_n.err_s = e_ti.Message;
		z_n.db_i_error_s = "ERROR";
		if (true == error_b(e_ti)) return;
		z_n.err_s = name_s + "/" + at_si + e_ti.Message;
		if (db_bi) z_n.db_error_s = db_s + "?";
	}
	//TRANSACTION
	public int transaction(int commit_ii) {
		int						a = 0;
		if (TRANSACTION == sw) {
			try {
				if (z_n.COMMIT == commit_ii) Transaction_n.Commit(); else Transaction_n.Rollback();
			}
			catch (Exception e) {
				// db_bi false means a failed commit or rollback leaves db_error_s as it was.
				error_v(e, "Transaction/", false); a = 1;
			}
			sw = ON;
		}
		return a;
	}
	//CLOSE
	public void close_v(int commit_ii) {
		transaction(commit_ii);
		// If still connected, the connection is closed, and sw ends OFF either way.
		if (OFF != sw) {
			transaction(z_n.COMMIT);
			Connection_n.Close();
		}
		sw = OFF;
	}
}
