/*
 * Runs SQL text against a Firebird database over one connection kept open between calls. Results
 * go either into an ArrayList as cell strings or, as separated lines, into a file written through
 * write_l. The sw field holds the connection state (OFF, ON or TRANSACTION). It decides whether
 * sql opens a connection, whether BEGIN TRAN starts a transaction, and what transaction and
 * close_v must finish. Row, column and affected counts, the cancel column index and error text are
 * left in fields of the shared z_l.
 */
using System;
using System.Collections;
using System.Data;
using FirebirdSql.Data.FirebirdClient;

public class sql_d_l {

    private z_l  z_n = null;
    private int  i;

    /// <summary>
    /// sw takes ON, OFF or TRANSACTION. TRANSACTION means Transaction_n is live and attached to
    /// Command_n.
    /// </summary>
    private int  ON = 1;
    private int  OFF = 0;
    private int  TRANSACTION = 2;
    private int  sw = 0;

    private int  column;
    private int  sw_file = 0;
    private string  out_s;
    private string  sep_s;

    private string  user_id_s = String.Empty;
    private string  connection_s = String.Empty;
    private string  db_s = String.Empty;

    private IDbConnection   Connection_n;
    private IDbTransaction  Transaction_n;
    private IDbCommand      Command_n;
    private IDataReader     DataReader_n;

    private write_l     write_n = null;

    /// <summary>
    /// Cells whose data type name is in this list are read as DateTime and formatted by
    /// z_n.datetime_s.
    /// </summary>
    private string[] dbtype_sx = {"DATE","TIMESTAMP"};

    //****
    public sql_d_l (z_l z_ni) {
        z_n  = z_ni;
        write_n = new write_l(z_n);

        Connection_n = new FbConnection();
        if (OFF != sw) {
            close_v(z_n.COMMIT);
        }
        db_s = z_n.db_s ;
        // The path separator follows instance_s: a value starting with '/' gets '/', anything else
        // gets '\\'. For instance_s "/srv" and system_s "ABC" the database is
        // "/srv/I/DATABASE/ABC.I/I_ABC.FDB".
        char s1 = '\\';
        if ('/' == z_n.instance_s.Substring(0,1)[0]) {
            s1 = '/';
        }
        connection_s  = "Server=" + z_n.server_name_s
        + ";Database=" + z_n.instance_s + s1 + "I" + s1 + "DATABASE" + s1
        + z_n.system_s + ".I" + s1 + "I_" + z_n.system_s + ".FDB;"
        ;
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
        int ret_ii = 0;
        z_n.db_cancel = -1;
        z_n.db_error_s      = String.Empty;
        z_n.db_i_error_s    = String.Empty;
        // Only the plain "SQL" command clears data_ai, because FILE commands send their rows to
        // the file.
        if ("SQL" == command_si) {
            data_ai.Clear();
        }
        if (OFF != sw) {
            // A call under a different user id commits any open transaction and closes the
            // connection, so the block below reconnects with the new credentials. A failed commit
            // still closes but returns 5.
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
                // User and password go through FbConnectionStringBuilder so the library formats
                // them as connection-string values. The database path, connect timeout and
                // UNICODE_FSS charset are added around them.
                Connection_n.ConnectionString
                    = connection_s + new FbConnectionStringBuilder { UserID = user_id_s, Password = passwd_si }.ConnectionString
                    + ";connect timeout=" + z_n.timeout_connect.ToString()
                    + ";Charset=UNICODE_FSS;";
            }
            catch (FbException e_ti) {
                sql_error(e_ti);
                goto err_l;
            }
            catch (Exception e2_ti) {
                z_n.err_s = "FirebirdClient/ConnectionString/" + e2_ti.Message;
                goto err2_l;
            }
            try {
                Connection_n.Open();
            }
            catch (FbException e_ti) {
                sql_error(e_ti);
                goto err_l;
            }
            catch (Exception e2_ti) {
                z_n.err_s = "FirebirdClient/Open()" + e2_ti.Message;
                goto err2_l;
            }
            // sw turns ON as soon as Open succeeds, before the command exists.
            sw = ON;
            try {
                Command_n = Connection_n.CreateCommand();
            }
            catch (FbException e_ti) {
                sql_error(e_ti);
                goto err_l;
            }
            catch (Exception e2_ti) {
                z_n.err_s = "CreateCommand" + e2_ti.Message;
                goto err2_l;
            }
            Command_n.CommandTimeout = z_n.timeout_sql;
        }
        //****
        if (command_si.StartsWith("FILE2")) {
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
        // "BEGIN" followed by spaces and a word starting with TRAN starts a transaction, but only
        // when sw is ON. For example, "begin   tran" stops i at 8. Either way the call returns 0
        // without running SQL, and other BEGIN statements fall through and are executed.
        if (upper_SQL_s.StartsWith("BEGIN ")) {
            for (i=6; sql_si.Length > i; ++i) {
                if (' ' != sql_si[i]) {
                    break;
                }
            }
            if (upper_SQL_s.Substring(i).StartsWith("TRAN")) {
                if (ON == sw) {
                    Transaction_n = Connection_n.BeginTransaction();
                    Command_n.Transaction = Transaction_n;
                    sw = TRANSACTION;
                }
                goto end_l;
            }
        }
        else if ((upper_SQL_s + " ").StartsWith("COMMIT ")) {
            if (0 != transaction(z_n.COMMIT)) {
                goto err_l;
            }
            goto end_l;
        }
        else if ((upper_SQL_s + " ").StartsWith("ROLLBACK ")) {
            // Any value other than z_n.COMMIT makes transaction roll back.
            if (0 != transaction(1)) {
                goto err_l;
            }
            goto end_l;
        }
        //****
        z_n.sql_s = sql_si;
        Command_n.CommandText   = sql_si;
        Command_n.Connection    = Connection_n;
        try {
            DataReader_n = Command_n.ExecuteReader();
        }
        catch (FbException e_ti) {
            sql_error(e_ti);
            goto err_l;
        }
        catch (Exception e2_ti) {
            z_n.err_s = "FirebirdClient/ExecuteReader()" + e2_ti.Message;
            goto err2_l;
        }
        //****
        z_n.db_record_cnt = z_n.db_column_cnt = z_n.db_affected_cnt = 0;
        z_n.db_error_s = String.Empty;
        z_n.db_i_error_s = String.Empty;
        // Each pass of this loop handles one result set. db_record_cnt and db_affected_cnt add up
        // across all sets, while db_column_cnt and db_cancel describe the current set.
        for (;;) {
            z_n.db_column_cnt = DataReader_n.FieldCount;
            z_n.db_cancel = -1;
            for (i = 0; z_n.db_column_cnt > i; ++i) {
                // db_cancel becomes the index of the first column named exactly Z_CANCEL, or stays
                // -1.
                if ("Z_CANCEL" == DataReader_n.GetName(i)) {
                    z_n.db_cancel = i;
                    break;
                }
            }
            // A negative RecordsAffected adds nothing to the total.
            z_n.db_affected_cnt += ((0 <= DataReader_n.RecordsAffected) ?DataReader_n.RecordsAffected :0);
            for (;;) {
                // A nonzero sql_limit caps the rows taken from all result sets together. At the
                // cap the call ends returning 0.
                if (0 != z_n.sql_limit && z_n.sql_limit <= z_n.db_record_cnt) {
                    goto end_l;
                }
                bool ok_b;
                try {
                    ok_b = DataReader_n.Read();
                }
                catch (FbException e_ti) {
                    sql_error(e_ti);
                    goto err_l;
                }
                catch (Exception e2_ti) {
                    z_n.err_s = "FirebirdClient/Read()" + e2_ti.Message;
                    goto err2_l;
                }
                if (!(ok_b)) {
                    try {
                        // If NextResult returns true, control goes back to the outer loop for the
                        // next set. If it returns false, the call ends returning 0.
                        if (DataReader_n.NextResult()) {
                            break;
                        }
                    }
                    catch (FbException e_ti) {
                        sql_error(e_ti);
                        goto err_l;
                    }
                    catch (Exception e2_ti) {
                        z_n.err_s = "FirebirdClient/NextResult()" + e2_ti.Message;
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
                        // From here on upper_SQL_s holds each cell's text. A NULL cell becomes an
                        // empty string.
                        upper_SQL_s = String.Empty;
                    }
                    else if (-1 != Array.IndexOf
                    (dbtype_sx ,DataReader_n.GetDataTypeName(column))){
                        upper_SQL_s = z_n.datetime_s(DataReader_n.GetDateTime(column) ,OFF);
                        if ("DATE" == DataReader_n.GetDataTypeName(column)) {
                            // DATE cells keep only the first 8 characters of the datetime_s text.
                            upper_SQL_s = upper_SQL_s.Substring(0,8);
                        }
                    }
                    else {
                        upper_SQL_s = DataReader_n.GetValue(column).ToString().TrimEnd(null);
                        // A byte array prints as its type name. That name is caught here and
                        // replaced with uppercase hex, so {0x0A, 0xFF} gives "0AFF".
                        if ("System.Byte[]" == upper_SQL_s) {
                            upper_SQL_s = String.Empty;
                            foreach (byte b1 in (byte[])DataReader_n.GetValue(column)) {
                                upper_SQL_s += b1.ToString("X2");
                            }
                        }
                    }
                    if (OFF == sw_file) {
                        // Without a file, every cell of every row is added in order, so the caller
                        // splits data_ai by db_column_cnt.
                        data_ai.Add(upper_SQL_s);
                        continue;
                    }
                    // csv_out_s formats the cell and sets sep_s through ref. sep_s goes between
                    // cells, and the line is written after the last column.
                    out_s += z_n.csv_out_s(ref sep_s ,upper_SQL_s ,file_si);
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
        // err2_l marks errors not raised as FbException with db_s + "?" and ERROR, then falls into
        // err_l. err_l returns 5 and keeps the SQL in err3_s only when sw_cgi is 0.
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
        // Every path ends here. Exceptions from closing the reader are ignored, the output file is
        // closed, and sql_limit goes back to 0 so a limit covers one call only.
        end_l:
        try {
            DataReader_n.Close();
        }
        catch (Exception) {}
        write_n.close_v();
        z_n.sql_limit = 0;
        return ret_ii;
    }
    //****
    private void sql_error (
        FbException e_ti
    ) {
        // Messages are joined, each prefixed with "(n)" when it has a line number. db_error_s
        // becomes db_s plus the number of each error with a negative Number, so the last such
        // error wins; without one it stays "D-?".
        z_n.err_s = String.Empty;
        z_n.db_error_s = "D-?";
        z_n.db_i_error_s = "ERROR";
        for (i = 0; i < e_ti.Errors.Count; ++i) {
            z_n.err_s += ((0 != e_ti.Errors[i].LineNumber) ?("(" + e_ti.Errors[i].LineNumber + ")") :String.Empty)
            + e_ti.Errors[i].Message;
            if (0 <= e_ti.Errors[i].Number) {
                continue;
            }
            z_n.db_error_s = db_s + e_ti.Errors[i].Number.ToString();
        }
        // With no negative number, the message text picks EXIST, NOT_EXIST or DUPLICATE_KEY;
        // otherwise the value stays ERROR.
        if ("D-?" == z_n.db_error_s) {
            if (-1 != z_n.err_s.IndexOf(" already exists")) {
                z_n.db_i_error_s = "EXIST";
            }
            else if (-1 != z_n.err_s.IndexOf(" does not exist")
            || -1 != z_n.err_s.IndexOf("Index not found")){
                z_n.db_i_error_s = "NOT_EXIST";
            }
            else if (-1 != z_n.err_s.IndexOf("violation of PRIMARY or UNIQUE KEY constrain")
            ) {
                z_n.db_i_error_s = "DUPLICATE_KEY";
            }
        }
        if (z_n.equal_b(z_n.db_error_s ,"D-204" ,"D-607")) {
            z_n.db_i_error_s = "NOT_EXIST";
        }
    }
    //****
    public int transaction (int commit_ii) {
        int    ret_ii = 0;
        if (TRANSACTION == sw) {
            try {
                if (z_n.COMMIT == commit_ii) {
                    Transaction_n.Commit();
                }
                else {
                    Transaction_n.Rollback();
                }
            }
            catch (FbException e_ti) {
                if (TRANSACTION == sw) {
                    sql_error(e_ti);
                }
                ret_ii = 1;
            }
            catch (Exception e2_ti) {
                if (TRANSACTION == sw) {
                    z_n.err_s = "FirebirdClient/Transaction/" + e2_ti.Message;
                    z_n.db_i_error_s = "ERROR";
                }
                ret_ii = 1;
            }
            // sw goes back to ON even after a failed commit or rollback, so the connection stays
            // open and a new BEGIN TRAN can start.
            sw = ON;
        }
        return ret_ii;
    }
    //****
    public void close_v (int commit_ii) {
        // Any open transaction is finished with commit_ii before the connection closes. sw ends
        // OFF, so the next sql call reconnects.
        transaction(commit_ii);
        if (OFF != sw) {
            transaction(z_n.COMMIT);
            Connection_n.Close();
        }
        sw = OFF;
    }
}
