/*
 * Runs one SQL text against MySQL and returns every column of every row as strings, either added
 * to an ArrayList or written as separated lines through write_l. Between calls it keeps one
 * connection and at most one transaction open, and sw tracks which (OFF, ON, TRANSACTION). A call
 * under a different user id commits the open transaction and reconnects first. BEGIN TRAN, COMMIT
 * and ROLLBACK are not sent to the server; they are handled through BeginTransaction and
 * transaction(), and close_v ends both. Results go into z_n fields (counts, Z_CANCEL column, error
 * codes), and the return value is 0 on success and 5 on failure.
 */
using System;
using System.Collections;
using MySql.Data.MySqlClient;

// OP-NAME	1		SQL
// OP-NAME	2		FILE filename
// OP-NAME	3		FILE2 filespec & encode, add
public class sql_l_l {
	private z_l					z_n;
	private int					i, column, sw_file;					
	private string				out_s, sep_s				;
	//MySql
	private MySqlConnection 	Connection_n;
	private MySqlTransaction	Transaction_n;
	private MySqlCommand		Command_n;
	private MySqlDataReader		DataReader_n;
	//
	private write_l				write_n;
	private int						sw = 0;
	private int						OFF = 0, ON = 1, TRANSACTION = 2;
	private string					user_id_s = "", db_s = "";
	private string[]				dbtype_sx = new string[]{ "DATETIME", "TIMESTAMP", "DATE"};
	public sql_l_l(z_l z_ni) {
		z_n = z_ni; 
		write_n = new write_l(z_n);
		Command_n = new MySqlCommand();
		Command_n.CommandTimeout = 0;
		Connection_n = new MySqlConnection();
		
		if (OFF != sw) close_v(z_n.COMMIT);
		db_s = z_n.db_s;
		// The CommandTimeout of 0 set above is replaced by z_n.timeout_sql. db_s is the code
		// letter that begins every error code this class writes.
		Command_n.CommandTimeout = z_n.timeout_sql;
		sw = OFF;
	}
	//SQL
	public int sql(ArrayList data_ai, string command_si, string user_id_si, string passwd_si, string sql_si, string file_si, string add_si, string encode_si) {
		int						a = 0;
		bool					read_b;
		// Cleared on every call so that an early exit never leaves the previous call's Z_CANCEL
		// index or error codes behind.
		z_n.db_cancel = -1;
		z_n.db_error_s = "";
		z_n.db_i_error_s = "";
		// Only the plain SQL command empties the list. FILE commands send rows to the file
		// instead.
		if ("SQL" == command_si) data_ai.Clear();
		//CONNECT
// User change
		if (OFF != sw && user_id_si != user_id_s) {
			// The open transaction is committed before the old user's connection closes. If the
			// commit fails, the connection is still closed and the call returns 5.
			a = transaction(z_n.COMMIT); close_v(z_n.COMMIT);
			if (0 != a) goto END;
		}
		user_id_s = user_id_si;
		if (OFF == sw) {
			try { 
				// The string is rebuilt at each connect from z_n settings. The database is fixed
				// to mysql, and user and password pass through sql_char_s.
				Connection_n.ConnectionString = "Server=" + z_n.server_name_s.ToLower() + ";Database=mysql;User ID=" + z_n.sql_char_s(user_id_si) + ";Password=" + z_n.sql_char_s(passwd_si) + ";Connection Timeout=" + z_n.timeout_connect + ";";
			} catch (MySqlException e) {
				MySql_error_v(e); goto END;
			} catch (Exception e) {
				z_n.err_s = "MySql/ConnectString/" + e.Message;
				z_n.db_error_s = db_s + "?"; z_n.db_i_error_s = "ERROR"; goto END;
			}
			try {
				Connection_n.Open();
			} catch (MySqlException e) {
				// Closing after a failed Open returns the connection object to a state from which
				// the next call can open it again.
				Connection_n.Close();
				MySql_error_v(e); goto END;
			} catch (Exception e) {
				Connection_n.Close();
				z_n.err_s = "MySql/Open()" + e.Message;
				z_n.db_error_s = db_s + "?"; z_n.db_i_error_s = "ERROR"; goto END;
			}
			sw = ON;
		}
		// FILE2 must be tested before FILE because it also starts with FILE. FILE2 takes file_si
		// as a full path, while FILE places it under z_n.path_s.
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
		if (true == up_s.StartsWith("BEGIN ")) {
			// i skips the blanks after BEGIN. For example, "begin  tran" stops i at 7 and the
			// rest, "TRAN", matches; BEGIN TRANSACTION matches as well.
			for (i = 6; i < sql_si.Length; i++) if (' ' != sql_si[i]) break;
			if (true == up_s.Substring(i).StartsWith("TRAN")) {
				// A transaction is begun only from ON, and sw becomes TRANSACTION either way, so a
				// repeated BEGIN TRAN keeps the one already open.
				if (ON == sw) {
					Transaction_n = Connection_n.BeginTransaction();
					Command_n.Transaction = Transaction_n;
				}
				sw = TRANSACTION;
                goto EXIT;
			}
		}
		// The added blank lets COMMIT match alone or followed by more words, but not COMMITTED.
		// Outside a transaction, transaction() does nothing and returns 0.
		if (true == (up_s + " ").StartsWith("COMMIT ")) {
			if (0 != transaction(z_n.COMMIT)) goto END;
			goto EXIT;
		}
		else if (true == (up_s + " ").StartsWith("ROLLBACK ")) {
			// transaction() rolls back for any value other than z_n.COMMIT.
			if (0 != transaction(1)) goto END;
			goto EXIT;
		}
		else {
			z_n.sql_s = sql_si;
			Command_n.CommandText = sql_si;
			Command_n.Connection = Connection_n;
			try {
				DataReader_n = Command_n.ExecuteReader();
			} catch (MySqlException e) {
				MySql_error_v(e); goto END;
			} catch (Exception e) {
				z_n.err_s = "MySql/ExecuteReader()" + e.Message;
				z_n.db_error_s = db_s + "?"; z_n.db_i_error_s = "ERROR"; goto END;
			}
			// MULTI-RESULT
			z_n.db_affected_cnt = z_n.db_column_cnt = z_n.db_record_cnt = 0; z_n.db_error_s = "";
			// The outer loop runs once per result set. The inner loop's break after NextResult
			// comes back here to read FieldCount and find the Z_CANCEL column again for the new
			// set.
			do {
				z_n.db_column_cnt = DataReader_n.FieldCount; z_n.db_cancel = -1;
				for (i = 0; i < z_n.db_column_cnt; i++) {
					// The column name is upper-cased, so z_cancel also matches. db_cancel stays -1
					// when the set has no such column.
					if ("Z_CANCEL" == DataReader_n.GetName(i).ToUpper()) {
						z_n.db_cancel = i; break;
					}
				}
				z_n.db_affected_cnt = (0 <= DataReader_n.RecordsAffected) ? DataReader_n.RecordsAffected : 0;	// the reader counts the whole batch so far
				do {
					// db_record_cnt counts rows across all result sets, so a limit of 10 stops
					// after the tenth row in total. Reaching the limit counts as success.
					if (0 != z_n.sql_limit && z_n.sql_limit <= z_n.db_record_cnt) {		// GET-FIRST-N
						DataReader_n.Close(); goto EXIT;
					}
					try {
						read_b = DataReader_n.Read();
					} catch (MySqlException e) {
						MySql_error_v(e); goto XEND;
					} catch (Exception e) {
						z_n.err_s = "MySql/ExecuteRead()" + e.Message;
						z_n.db_error_s = db_s + "?"; z_n.db_i_error_s = "ERROR"; goto XEND;
					}
					// When no row is left, NextResult moves to the next set. When there is none,
					// the reader is closed and the call succeeds.
					if (false == read_b) {
						try {
							if (true == DataReader_n.NextResult()) break;
						} catch (MySqlException e) {
							MySql_error_v(e); goto XEND;
						} catch (Exception e) {
							z_n.err_s = "MySql/NextResult()" + e.Message;
							z_n.db_error_s = db_s + "?"; z_n.db_i_error_s = "ERROR"; goto XEND;
						}
						DataReader_n.Close(); goto EXIT;
					}
					// Each row adds db_column_cnt strings in column order. For the SQL command,
					// row r, column c is at r * db_column_cnt + c as long as the column count does
					// not change.
					z_n.db_record_cnt ++; column = 0; out_s = "";
					while (column < z_n.db_column_cnt) {
						// NULL becomes an empty string. DATETIME, TIMESTAMP and DATE go through
						// z_n.datetime_s, and DATE keeps only the first 8 characters.
						if (true == DataReader_n.IsDBNull(column)) up_s = "";
						else if (-1 != Array.IndexOf(dbtype_sx, DataReader_n.GetDataTypeName(column))) {
							up_s = z_n.datetime_s(DataReader_n.GetDateTime(column), 0);
							if ("DATE" == DataReader_n.GetDataTypeName(column)) up_s = up_s.Substring(0, 8);
						}
						else {
							up_s = DataReader_n.GetValue(column).ToString().TrimEnd();
							// Byte arrays are recognised by their ToString text and written as two
							// upper-case hex digits per byte. For example, 0x0A, 0xFF gives 0AFF.
							if ("System.Byte[]" == up_s) {
								up_s = "";
								foreach(byte j in (byte[])DataReader_n.GetValue(column)) up_s += j.ToString("X2");
							}
						}
						column ++;
						if (OFF == sw_file) data_ai.Add(up_s);
						else {
							// csv_out_s formats the value and sets sep_s. The separator goes
							// between columns and the line is written after the last one; a failed
							// write makes the call return 5.
							out_s += z_n.csv_out_s(ref sep_s, up_s, file_si);
							if (column != z_n.db_column_cnt) out_s += sep_s;
							else if (false == write_n.write_b(out_s)) goto XEND;
						}
					}
				} while (true);
			} while (true);
			XEND: ;
			try { DataReader_n.Close(); } catch (Exception) { }	// else the connection stays busy
		}
		END: ;
		a = 5;
		// The failing SQL text is kept in err3_s only when not running as CGI.
		if (0 == z_n.sw_cgi) z_n.err3_s = sql_si; else z_n.err3_s = ""; 
		EXIT: ;
		// Every path ends here. The output file is closed and the row limit is reset, so each
		// limit applies to one call only.
		write_n.close_v();
		z_n.sql_limit = 0; // GET-FIRST-N
		return a;
	}
	/// <summary>
	/// db_error_s gets the server error number prefixed with db_s, and a few numbers are mapped to
	/// EXIST, NOT_EXIST or DUPLICATE_KEY. Any other number leaves db_i_error_s at ERROR.
	/// </summary>
	private void MySql_error_v(MySqlException e_ti) {
		z_n.err_s = "()" + e_ti.Message;
		z_n.db_i_error_s = "ERROR";
		z_n.db_error_s = db_s + e_ti.Number;
		if (true == z_n.equal_b(z_n.db_error_s, "L1050")) z_n.db_i_error_s = "EXIST";
		else if (true == z_n.equal_b(z_n.db_error_s, "L1051", "L1305", "L1146", "L1091", "L4092")) z_n.db_i_error_s = "NOT_EXIST";
		else if (true == z_n.equal_b(z_n.db_error_s, "L1062")) z_n.db_i_error_s = "DUPLICATE_KEY";
	}
	//TRANSACTION
	public int transaction(int commit_ii) {
		int						a = 0;
		// Acts only inside a transaction. sw falls back to ON even when Commit or Rollback throws,
		// so the transaction counts as ended and 1 is returned.
		if (TRANSACTION == sw) {
			try {
                if (z_n.COMMIT == commit_ii) Transaction_n.Commit(); else Transaction_n.Rollback();
            }
			catch (MySqlException e) {
            	MySql_error_v(e); a = 1;
            }
			catch (Exception e) {
				z_n.err_s = "MySql/Transaction/" + e.Message;
				z_n.db_i_error_s = "ERROR"; a = 1;
            }
			sw = ON;
		}
		return a;
	}
	//CLOSE
	public void close_v(int commit_ii) {
		// Ends any open transaction with the caller's choice before the connection closes. sw is
		// OFF afterwards, so the next sql() call reconnects.
		transaction(commit_ii);
		if (OFF != sw) {
			transaction(z_n.COMMIT);
			Connection_n.Close();
		}
		sw = OFF;
	}
}
