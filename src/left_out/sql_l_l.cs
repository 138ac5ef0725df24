/*
 * Runs one SQL statement per call against a MySQL server through MySql.Data. It either collects
 * every column value of every row as strings into the caller's ArrayList or writes each row as one
 * separated line to a file through write_l. The connection opens on the first call and stays open
 * between calls, and the sw field also tracks an open transaction. The texts BEGIN TRAN, COMMIT
 * and ROLLBACK are handled here and not sent to the server. Errors and counts go to fields of the
 * shared z_l object, and close_v ends the session.
 */
using System;
/* require mscorlib.dll
 * require System.dll
 * require MySql.Data.dll
 */
using System.Collections;

public class sql_l_l {
        private z_l z_n;

        /// <summary>
        /// Loop index kept as a field and reused by sql for both the BEGIN parsing and the Z_CANCEL
        /// column search, so its value does not carry meaning from one step to the next.
        /// </summary>
        private int i;
        /// <summary>
        /// Connection state shared by sql, transaction and close_v: OFF (0) means no open
        /// connection, ON (1) means connected with no transaction, and TRANSACTION (2) means BEGIN
        /// TRAN was seen.
        /// </summary>
        private int sw;
        private int column;
        /// <summary>
        /// Set on each call from command_si; ON sends rows to write_n instead of to the ArrayList.
        /// </summary>
        private int sw_file;
        private int ON = 1;
        private int OFF = 0;
        private int TRANSACTION = 2;
        /// <summary>
        /// User id of the open connection; a call with a different id commits, disconnects and
        /// reconnects as the new user.
        /// </summary>
        private string user_id_s = string.Empty;
        private string out_s;
        /// <summary>
        /// Column separator, passed by ref to z_n.csv_out_s, which may set it while formatting each
        /// value.
        /// </summary>
        private string sep_s;
        /// <summary>
        /// Prefix copied from z_n.db_s in the constructor; server error numbers are appended to it
        /// to build z_n.db_error_s.
        /// </summary>
        private string db_s = string.Empty;
        /// <summary>
        /// Data type names whose non-null values are read with GetDateTime and formatted by
        /// z_n.datetime_s instead of ToString.
        /// </summary>
        private string[] dbtype_sx = {"timestamp", "timestamp with time zone", "timestamptz", "date"};

        private MySql.Data.MySqlClient.MySqlConnection Connection_n;
        private MySql.Data.MySqlClient.MySqlTransaction Transaction_n;
        private MySql.Data.MySqlClient.MySqlCommand Command_n;
        private MySql.Data.MySqlClient.MySqlDataReader DataReader_n;

        private write_l write_n;

        /// <summary>
        /// Creates the command and an unopened connection; nothing connects until the first sql
        /// call, and the command timeout ends up as z_n.timeout_sql.
        /// </summary>
        public sql_l_l(z_l z_ni) {
                z_n = z_ni;
                write_n = new write_l(z_n);

                //
                // Create SQL Connection
                //
                Command_n = new MySql.Data.MySqlClient.MySqlCommand();
                Command_n.CommandTimeout = 0;

                Connection_n = new MySql.Data.MySqlClient.MySqlConnection();

                if (OFF != sw) {
                        this.close_v(z_n.COMMIT);
                }
                db_s = z_n.db_s;
                Command_n.CommandTimeout = z_n.timeout_sql;
                sw = OFF;
        }

        /// <summary>
        /// Returns 0 on success and 5 on any failure, with the message in z_n.err_s and a category
        /// in z_n.db_i_error_s. "SQL" clears data_ai first, other non-file commands append to it,
        /// and commands starting with FILE write lines instead. Values are added flat in row order,
        /// db_record_cnt counts rows over all result sets, and db_column_cnt holds the width of the
        /// last set.
        /// </summary>
        public int sql(ArrayList data_ai, string command_si, 
                       string user_id_si, string passwd_si,
                       string sql_si, string file_si, string add_si, string encode_si) { 
                int ret_i = 0;
                bool read_b;

                // clear error
                z_n.db_cancel        = -1;
                z_n.db_error_s       = string.Empty;
                z_n.db_i_error_s     = string.Empty;

                // data array clear
                if ("SQL" == command_si) {
                        data_ai.Clear();
                }

                // user double login
                if ((OFF != sw) && (user_id_si != user_id_s)) {
                        ret_i = transaction(z_n.COMMIT);
                        this.close_v(z_n.COMMIT);
                        if (0 != ret_i) {
                                goto SQL_R;
                        }
                }
                user_id_s = user_id_si;

                if(OFF == sw) {
                        // database connect
                        try {
                                // Connects to the database named mysql on the lower-cased server
                                // name; the user id and password pass through z_n.sql_char_s
                                // before going into the string.
                                Connection_n.ConnectionString = "Server=" + z_n.server_name_s.ToLower() +
                                                                ";Database=mysql;User ID=" + z_n.sql_char_s(user_id_si) +
                                                                ";Password=" + z_n.sql_char_s(passwd_si) +
                                                                ";Connection Timeout=" + z_n.timeout_connect.ToString() +
                                                                ";";
                        } catch(MySql.Data.MySqlClient.MySqlException e_p) {
                                MySql_error_v(e_p);
                                goto SQL_R;
                        } catch(Exception e) {
                                z_n.err_s = "MySql/ConnectString/" + e.Message;
                                z_n.db_error_s = db_s + "?";
                                z_n.db_i_error_s = "ERROR";
                                goto SQL_R;
                        }
                        try {
                                Connection_n.Open();
                        } catch(MySql.Data.MySqlClient.MySqlException e_p) {
                                // After a failed Open the connection object is closed again and sw
                                // stays OFF, so the next call retries the connect from the start.
                                Connection_n.Close();
                                MySql_error_v(e_p);
                                goto SQL_R;
                        } catch(Exception e) {
                                Connection_n.Close();
                                z_n.err_s = "MySql/Open()" + e.Message;
                                z_n.db_error_s = db_s + "?";
                                z_n.db_i_error_s = "ERROR";
                                goto SQL_R;
                        }
                        // Only reached after a successful Open; the connection then stays open
                        // until close_v or a change of user.
                        sw = ON;
                }

                // open file
                if(command_si.StartsWith("FILE2")) {
                        sw_file = ON;
                        if (false == write_n.open_b(file_si, add_si, encode_si)) {
                                goto SQL_R;
                        }
                } else if(command_si.StartsWith("FILE")) {
                        sw_file = ON;
                        if (false == write_n.open_b((z_n.path_s + z_n.DIR_S + file_si), add_si, encode_si)) {
                                goto SQL_R;
                        }
                } else {
                        sw_file = OFF;
                }

                // upper case
                string upper_s = sql_si.ToUpper();

                // Example: for "begin   tran" the loop skips the spaces from index 6 to 8 and
                // Substring(8) starts with TRAN, so a transaction starts and nothing is sent to
                // the server; "BEGIN" with no following space does not match here.
                if (upper_s.StartsWith("BEGIN ")) {
                        i = 6;
                        while (sql_si.Length > i) {
                                if (' ' != sql_si[i]) {
                                        break;
                                }
                                i++;
                        }
                        if (upper_s.Substring(i).StartsWith("TRAN")) {
                                if (ON == sw) {
                                        Transaction_n = Connection_n.BeginTransaction();
                                        Command_n.Transaction = Transaction_n;
                                }
                                sw = TRANSACTION;
                                goto SQL_E;
                        }
                }
                // The appended space lets a bare "COMMIT" match as well as "COMMIT WORK", but not
                // "COMMITTED"; with no open transaction nothing happens and the call returns 0.
                if ((upper_s + " ").StartsWith("COMMIT ")) {
                        if (0 != transaction(z_n.COMMIT)) {
                                goto SQL_R;
                        }
                        goto SQL_E;
                }
                if ((upper_s + " ").StartsWith("ROLLBACK ")) {
                        // Any value other than z_n.COMMIT makes transaction roll back.
                        if (0 != transaction(1)) {
                                goto SQL_R;
                        }
                        goto SQL_E;
                }

                z_n.sql_s = sql_si;
                Command_n.CommandText = sql_si;
                Command_n.Connection = Connection_n;

                try {
                        // ExecuteReader is used for every statement, including those that return
                        // no rows, so rows and affected counts come through the same path.
                        DataReader_n = Command_n.ExecuteReader();
                } catch(MySql.Data.MySqlClient.MySqlException e_p) {
                        MySql_error_v(e_p);
                        goto SQL_R;
                } catch(Exception e) {
                        z_n.err_s = "MySql/ExecuteReader()" + e.Message;
                        z_n.db_error_s = db_s + "?";
                        z_n.db_i_error_s = "ERROR";
                        goto SQL_R;
                }

                // Counters are reset once per call, not per result set, so db_record_cnt keeps
                // growing across a multi-statement batch.
                z_n.db_record_cnt = z_n.db_column_cnt = z_n.db_affected_cnt = 0;
                z_n.db_error_s = string.Empty;

// Re-entered after NextResult for each further result set of the batch.
SQL_01:
                z_n.db_column_cnt = DataReader_n.FieldCount;
                z_n.db_cancel = -1;
                // Finds the first column named Z_CANCEL in any letter case and stores its index in
                // z_n.db_cancel, leaving -1 when there is none.
                for(i=0; z_n.db_column_cnt > i; i++) {
                        if("Z_CANCEL" == DataReader_n.GetName(i).ToUpper()) {
                                z_n.db_cancel = i;
                                break;
                        }
                }

                z_n.db_affected_cnt = (0 <= DataReader_n.RecordsAffected) ? DataReader_n.RecordsAffected : 0; // the reader counts the whole batch so far

SQL_02:
                // row limit
                if((0 != z_n.sql_limit) && (z_n.sql_limit <= z_n.db_record_cnt)) {
                        DataReader_n.Close();
                        goto SQL_E;
                }

                try {
                        read_b = DataReader_n.Read();
                } catch(MySql.Data.MySqlClient.MySqlException e_p) {
                        MySql_error_v(e_p);
                        goto SQL_R;
                } catch(Exception e) {
                        z_n.err_s = "MySql/ExecuteRead()" + e.Message;
                        z_n.db_error_s = db_s + "?";
                        z_n.db_i_error_s = "ERROR";
                        goto SQL_R;
                }
                // No more rows in this set: go on to the next result set if there is one,
                // otherwise close the reader and finish with 0.
                if(!read_b) {
                        try {
                                if(DataReader_n.NextResult()) {
                                        goto SQL_01;
                                }
                        } catch(MySql.Data.MySqlClient.MySqlException e_p) {
                                MySql_error_v(e_p);
                                goto SQL_R;
                        } catch(Exception e) {
                                z_n.err_s = "MySql/NextResult()" + e.Message;
                                z_n.db_error_s = db_s + "?";
                                z_n.db_i_error_s = "ERROR";
                                goto SQL_R;
                        }
                        DataReader_n.Close();
                        goto SQL_E;
                }
                z_n.db_record_cnt++;

                out_s = string.Empty;
                for(column=0; column < z_n.db_column_cnt; column++) {
                        // NULL becomes an empty string, so it cannot be told apart from an empty
                        // text value.
                        if(DataReader_n.IsDBNull(column)) {
                                upper_s = string.Empty;
                        } else if (-1 != System.Array.IndexOf(dbtype_sx, DataReader_n.GetDataTypeName(column))) {
                                upper_s = z_n.datetime_s(DataReader_n.GetDateTime(column), 0);
                                // For columns typed date only the first 8 characters of the
                                // formatted text are kept.
                                if ("date" == DataReader_n.GetDataTypeName(column)) {
                                        upper_s = upper_s.Substring(0, 8);
                                }
                        } else {
                                // Other values use ToString with trailing white space removed; a
                                // byte array shows only its type name, so it is replaced by
                                // upper-case hex, for example bytes 0x0A and 0xFF give "0AFF".
                                upper_s = DataReader_n.GetValue(column).ToString().TrimEnd();
                                if (upper_s == "System.Byte[]") {
                                        upper_s = string.Empty;
                                        byte[] p = (byte[])DataReader_n.GetValue(column);
                                        foreach (byte b in p) {
                                                upper_s += b.ToString("X2");
                                        }
                                }
                        }

                        if (OFF == sw_file) {
                                data_ai.Add(upper_s);
                        } else {
                                // Each value is formatted by csv_out_s and followed by sep_s
                                // except the last, and the finished line is written after the last
                                // column, with write_l adding the line ending.
                                out_s += z_n.csv_out_s(ref sep_s, upper_s, file_si);
                                if (column != (z_n.db_column_cnt - 1)) {
                                        out_s += sep_s;
                                } else {
                                        if (false == write_n.write_b(out_s)) {
                                                goto SQL_R;
                                        }
                                }
                        }
                }

                goto SQL_02;

// Every failure jumps here; the reader is closed if one is open, and any error while closing is
// ignored so the original message stays.
SQL_R:
                // return code
                ret_i = 5;
                try { DataReader_n.Close(); } catch (Exception) { }

                // error message
                if (0 != z_n.sw_cgi) {
                        z_n.err3_s = string.Empty;
                } else {
                        z_n.err3_s = sql_si;
                }

// Exit shared by success and failure; the output file is closed on every path, and close_v does
// nothing when no file was opened.
SQL_E:
                // close file
                write_n.close_v();
        
                // limit clear
                z_n.sql_limit = 0;

                return(ret_i);
        }

        /// <summary>
        /// Fills the z_n error fields from a MySQL exception: db_error_s is db_s followed by the
        /// server error number, and three branches map listed values to EXIST, NOT_EXIST or
        /// DUPLICATE_KEY, anything else staying ERROR.
        /// </summary>
        private void MySql_error_v(MySql.Data.MySqlClient.MySqlException e_ti) {
                z_n.err_s = "()" + e_ti.Message;
                z_n.db_i_error_s = "ERROR";

                z_n.db_error_s = db_s + e_ti.Number;

                if (z_n.equal_b(z_n.db_error_s, "L1050")) {
                        z_n.db_i_error_s = "EXIST";
                } else if (z_n.equal_b(z_n.db_error_s, "L1051", "L1305", "L1146")) {
                        z_n.db_i_error_s = "NOT_EXIST";
                } else if (z_n.equal_b(z_n.db_error_s, "L1062")) {
                        z_n.db_i_error_s = "DUPLICATE_KEY";
                }
        }

        /// <summary>
        /// Only acts inside a transaction: commits when commit_ii equals z_n.COMMIT and rolls back
        /// otherwise, returning 1 on failure and 0 in every other case. sw goes back to ON even
        /// after a failure, so the same transaction is not ended twice.
        /// </summary>
        public int transaction(int commit_ii) {
                int ret_i = 0;

                // transaction end
                if (TRANSACTION == sw) {
                        try {
                                if (z_n.COMMIT == commit_ii) {
                                        Transaction_n.Commit();
                                } else {
                                        Transaction_n.Rollback();
                                }
                        } catch (MySql.Data.MySqlClient.MySqlException e_p) {
                                MySql_error_v(e_p);
                                ret_i = 1;
                        } catch (Exception e) {
                                z_n.err_s = "MySql/Transaction/" + e.Message;
                                z_n.db_i_error_s = "ERROR";
                                ret_i = 1;
                        }

                        sw = ON;
                }

                return(ret_i);
        }

        /// <summary>
        /// Ends any open transaction as commit_ii asks, then closes the connection if one is open
        /// and sets OFF so the next sql call reconnects.
        /// </summary>
        public void close_v(int commit_ii) {
                transaction (commit_ii);

                // database disconnect
                if (OFF != sw) {
                        transaction(z_n.COMMIT);
                        Connection_n.Close();
                }

                sw = OFF;
        }
}
