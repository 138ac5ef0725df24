/*
 * Runs SQL text on a HiRDB database for the shared z_l context and returns each column value as a
 * string, in an ArrayList or as separated lines written through write_l. Outside a BEGIN TRAN
 * block, each sql call connects, begins its own transaction and runs the statement, then commits
 * and disconnects at the end. After BEGIN TRAN, the connection and transaction stay open until
 * COMMIT or ROLLBACK. The fields sw (connection state) and sw_begin (whether a HiRDB transaction
 * is open) are shared by sql, begin_transaction_b, transaction and close_v. hirdb_error_v maps
 * errors to z_n fields.
 */
using System;
using System.Collections;
using System.Data;
using Hitachi.HiRDB;

public class sql_h_l {
    private z_l  z_n = null;
    private int  i;

    private int  ON = 1;
    private int  OFF = 0;
    private int  TRANSACTION = 2;
    /// <summary>
    /// OFF means not connected, ON means connected for a single call, and TRANSACTION means
    /// connected inside a block opened by BEGIN TRAN.
    /// </summary>
    private int  sw = 0;

    private int  column;
    private int  sw_file = 0;
    /// <summary>
    /// 1 while Transaction_n holds a begun transaction that has not yet been committed or rolled
    /// back, 0 otherwise.
    /// </summary>
    private int  sw_begin = 0;
    private string  out_s;
    private string  sep_s;

    private string db_s = String.Empty;
    private string user_id_s = String.Empty;

    private HiRDBConnection   Connection_n;
    private HiRDBTransaction  Transaction_n;
    private HiRDBCommand      Command_n;
    private HiRDBDataReader   DataReader_n;

    private write_l     write_n = null;

    private string[] dbtype_sx = {"DATE","TIMESTAMP"};

    //****
    public sql_h_l (z_l z_ni) {
        z_n  = z_ni;
        write_n = new write_l(z_n);

        Command_n = new HiRDBCommand();
        Command_n.CommandTimeout = 0;

        Connection_n = new HiRDBConnection();
        if (OFF != sw) {
            close_v(z_n.COMMIT);
        }
        db_s = z_n.db_s ;
        sw = OFF;
    }
    //****
    public int sql (
        ArrayList   data_ai
        ,string     command_si
        ,string     user_id_si
        ,string     passwd_si
        ,string     sql_si
        ,string     file_si
        ,string     add_si
        ,string     encode_si
    ) {
        // Returns 0 on success and 5 on failure. Without a FILE command, every column value is
        // appended to data_ai in row order with no row marker.
        int ret_ii = 0;
        z_n.db_cancel = -1;
        z_n.db_error_s      = String.Empty;
        z_n.db_i_error_s    = String.Empty;
        if ("SQL" == command_si) {
            data_ai.Clear();
        }
        // When connected as a different user, pending work is committed and the connection closed
        // so that the block below logs in again; a failed commit ends the call with 5.
        if (OFF != sw) {
            if (user_id_si != user_id_s) {
                ret_ii = transaction(z_n.COMMIT);
                close_v(z_n.COMMIT);
                if (0 != ret_ii) {
                    goto err_l;
                }
            }
        }
        user_id_s = user_id_si;
        //****
        if (OFF == sw) {
            try {
                // User id and password are placed inside double quotes exactly as given.
                Connection_n.ConnectionString = "PDHOST=" + z_n.server_name_s + ";userid=\""
                    + user_id_si + "\";password=\"" + passwd_si
                    + "\";";
            }
            catch (HiRDBException e_ti) {
                hirdb_error_v(e_ti);
                goto err_l;
            }
            catch (Exception e2_ti) {
                z_n.err_s = "HiRDB/ConnectionString/" + e2_ti.Message;
                goto err2_l;
            }
            try {
                Connection_n.Open();
            }
            catch (HiRDBException e_ti) {
                // A failed Open closes the connection object before the error is recorded, leaving
                // sw at OFF.
                Connection_n.Close();
                hirdb_error_v(e_ti);
                goto err_l;
            }
            catch (Exception e2_ti) {
                Connection_n.Close();
                z_n.err_s = "HiRDB/Open()" + e2_ti.Message;
                goto err2_l;
            }
            sw = ON;
        }
        //****
        if (command_si.StartsWith("FILE2")) {
            // FILE2 is tested first since it also starts with FILE; FILE2 uses file_si as given,
            // while FILE puts it under z_n.path_s.
            sw_file = ON;
            if (!(write_n.open_b(file_si ,add_si ,encode_si))
            ) {
                goto err_l;
            }
        }
        else if (command_si.StartsWith("FILE")) {
            sw_file = ON;
            if (!(write_n.open_b(z_n.path_s + z_n.DIR_S + file_si ,add_si ,encode_si))
            ) {
                goto err_l;
            }
        }
        else {
            sw_file = OFF;
        }
        //****
        string  upper_SQL_s = sql_si.ToUpper();
        if (upper_SQL_s.StartsWith("BEGIN ")) {
            for (i=6; sql_si.Length > i; ++i) {
                if (' ' != sql_si[i]) {
                    break;
                }
            }
            // A text starting with BEGIN and a space is never executed; only BEGIN TRAN changes
            // state, by opening a transaction and switching sw to TRANSACTION.
            if (upper_SQL_s.Substring(i).StartsWith("TRAN")) {
                if (!(begin_transaction_b())){
                    goto err_l;
                }
                sw = TRANSACTION;
            }
            goto end_l;
        }
        else if ((upper_SQL_s + " ").StartsWith("COMMIT ")) {
            if (0 != transaction(z_n.COMMIT)) {
                goto err_l;
            }
            goto end_l;
        }
        else if ((upper_SQL_s + " ").StartsWith("ROLLBACK ")) {
            if (0 != transaction(1)) {
                goto err_l;
            }
            goto end_l;
        }
        // Outside a BEGIN TRAN block, each statement runs in its own transaction, which the
        // close_v call after end_l commits.
        if (ON == sw) {
            if (!(begin_transaction_b())){
                goto err_l;
            }
        }
        //****
        z_n.sql_s = sql_si;
        Command_n.CommandText   = sql_si;
        Command_n.Connection    = Connection_n;
        try {
            DataReader_n = Command_n.ExecuteReader();
        }
        catch (HiRDBException e_ti) {
            hirdb_error_v(e_ti);
            goto err_l;
        }
        catch (Exception e2_ti) {
            z_n.err_s = "HiRDB/ExecuteReader()" + e2_ti.Message;
            goto err2_l;
        }
        //****
        z_n.db_record_cnt = z_n.db_column_cnt = z_n.db_affected_cnt = 0;
        z_n.db_error_s = String.Empty;
        z_n.db_i_error_s = String.Empty;
        for (;;) {
            // Each result set rereads its column count and the index of a Z_CANCEL column, which
            // is -1 when absent.
            z_n.db_column_cnt = DataReader_n.FieldCount;
            z_n.db_cancel = -1;
            for (i = 0; z_n.db_column_cnt > i; ++i) {
                if ("Z_CANCEL" == DataReader_n.GetName(i)) {
                    z_n.db_cancel = i;
                    break;
                }
            }
            // A negative RecordsAffected, given when no count is known, adds nothing.
            z_n.db_affected_cnt += ((0 <= DataReader_n.RecordsAffected) ?DataReader_n.RecordsAffected :0);
            for (;;) {
                // A nonzero z_n.sql_limit stops reading after that many rows across all result
                // sets; it is cleared after end_l, so it covers one call only.
                if (0 != z_n.sql_limit && z_n.sql_limit <= z_n.db_record_cnt) {
                    goto end_l;
                }
                bool ok_b;
                try {
                    ok_b = DataReader_n.Read();
                }
                catch (HiRDBException e_ti) {
                    hirdb_error_v(e_ti);
                    goto err_l;
                }
                catch (Exception e2_ti) {
                    z_n.err_s = "HiRDB/Read()" + e2_ti.Message;
                    goto err2_l;
                }
                if (!(ok_b)) {
                    try {
                        // Another result set restarts the outer loop; with none left the call ends
                        // successfully.
                        if (DataReader_n.NextResult()) {
                            break;
                        }
                    }
                    catch (HiRDBException e_ti) {
                        hirdb_error_v(e_ti);
                        goto err_l;
                    }
                    catch (Exception e2_ti) {
                        z_n.err_s = "HiRDB/NextResult()" + e2_ti.Message;
                        goto err2_l;
                    }
                    goto end_l;
                }
                ++ z_n.db_record_cnt;
                out_s = String.Empty;
                for (
                    column = 0;
                    z_n.db_column_cnt > column;
                    ++column
                ) {
                    if (DataReader_n.IsDBNull(column)) {
                        // upper_SQL_s is reused from here on as the column value, since the
                        // upper-cased SQL is no longer needed.
                        upper_SQL_s = String.Empty;
                    }
                    else if (-1 != Array.IndexOf
                    (dbtype_sx ,DataReader_n.GetDataTypeName(column).ToUpper())){
                        upper_SQL_s = z_n.datetime_s(DataReader_n.GetDateTime(column) ,OFF);
                        if ("DATE" == DataReader_n.GetDataTypeName(column).ToUpper()) {
                            // DATE values keep only the first 8 characters of the datetime_s text.
                            upper_SQL_s = upper_SQL_s.Substring(0,8);
                        }
                    }
                    else {
                        upper_SQL_s = DataReader_n.GetValue(column).ToString().TrimEnd(null);
                        // Byte arrays become upper-case hex, two digits per byte, so bytes 0x01
                        // and 0xAB give "01AB".
                        if ("System.Byte[]" == upper_SQL_s) {
                            upper_SQL_s = String.Empty;
                            foreach (byte b1 in (byte[])DataReader_n.GetValue(column)) {
                                upper_SQL_s += b1.ToString("X2");
                            }
                        }
                    }
                    if (OFF == sw_file) {
                        data_ai.Add(upper_SQL_s);
                        continue;
                    }
                    out_s += z_n.csv_out_s(ref sep_s ,upper_SQL_s ,file_si);
                    // Separators go between columns; after the last column, at index db_column_cnt
                    // - 1, the line is written.
                    if (column != (z_n.db_column_cnt -1)) {
                        out_s += sep_s;
                        continue;
                    }
                    if (!(write_n.write_b(out_s))) {
                        goto err_l;
                    }
                }
            }
        }
        // The labels fall through. err2_l sets a generic code. err_l sets the failure return and,
        // when z_n.sw_cgi is 0, keeps the SQL text for error output. end_l runs on every exit.
        err2_l:
        z_n.db_error_s = db_s + "?";
        z_n.db_i_error_s = "ERROR";
        err_l:
        ret_ii = 5;
        if (0 == z_n.sw_cgi) {
            z_n.err3_s = sql_si;
        }
        else {
            z_n.err3_s = String.Empty;
        }
        end_l:
        write_n.close_v();
        z_n.sql_limit = 0;
        try {
            DataReader_n.Close();
        }
        catch (Exception) {}
        // In single-call mode this commits and disconnects on success and on failure alike, since
        // transaction commits whenever sw_begin is 1.
        if(ON ==sw) {
            close_v(z_n.COMMIT);
        }
        return ret_ii;
    }
    //****
    private bool begin_transaction_b () {
        // Begins a transaction only when none is open, then attaches it to the command. Returns
        // false on failure, except for the H-24012 code, which counts as success with the error
        // fields cleared.
        try {
            if (0 == sw_begin) {
                Transaction_n = Connection_n.BeginTransaction();
                sw_begin = 1;
            }
            Command_n.Transaction = Transaction_n;
        }
        catch (HiRDBException e_ti) {
            hirdb_error_v(e_ti);
            // db_error_s here is db_s plus the error code, as set by hirdb_error_v.
            if ("H-24012" != z_n.db_error_s) {
            
                return false;
            
            }
            
            z_n.db_error_s = String.Empty;
            z_n.err_s = String.Empty;
            z_n.db_i_error_s  = String.Empty;
        }
        return true;
    }

    /// <summary>
    /// Records the exception message and db_s plus its ErrorCode, then narrows the generic ERROR
    /// category for the codes listed below.
    /// </summary>
    private void hirdb_error_v (
        HiRDBException e_ti
    ) {
        z_n.err_s = e_ti.Message;
        z_n.db_i_error_s = "ERROR";
        z_n.db_error_s = db_s + e_ti.ErrorCode.ToString();
        if (z_n.equal_b(z_n.db_error_s ,"H-601" ,"H-664")) {
            z_n.db_i_error_s = "EXIST";
        }
        else if (z_n.equal_b(z_n.db_error_s ,"H-204","H-529")) {
            z_n.db_i_error_s = "NOT_EXIST";
        }
        else if (z_n.equal_b(z_n.db_error_s ,"H-803")) {
            z_n.db_i_error_s = "DUPLICATE_KEY";
        }
    }
    //****
    public int transaction (int commit_ii) {
        int    ret_ii = 0;
        // Does nothing when not connected. sw_begin is cleared before Commit or Rollback, so a
        // failure does not leave the transaction marked open. Errors are recorded only inside a
        // BEGIN TRAN block, but 1 is returned in both modes, and sw ends at ON.
        if (OFF != sw) {
            try {
                if (1 == sw_begin) {
                    sw_begin = 0;
                    if (z_n.COMMIT == commit_ii) {
                        Transaction_n.Commit();
                    }
                    else {
                        Transaction_n.Rollback();
                    }
                }
            }
            catch (HiRDBException e_ti) {
                if (TRANSACTION == sw) {
                    hirdb_error_v(e_ti);
                }
                ret_ii = 1;
            }
            catch (Exception e2_ti) {
                if (TRANSACTION == sw) {
                    z_n.err_s = "HiRDB/Transaction/" + e2_ti.Message;
                    z_n.db_i_error_s = "ERROR";
                }
                ret_ii = 1;
            }
            sw = ON;
        }
        return ret_ii;
    }
    //****
    public void close_v (int commit_ii) {
        // Ends the transaction using commit_ii, then closes any open connection and sets sw to
        // OFF.
        transaction(commit_ii);
        if (OFF != sw) {
            transaction(z_n.COMMIT);
            Connection_n.Close();
        }
        sw = OFF;
    }
}
