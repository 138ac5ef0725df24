/*
 * Runs SQL text against a HiRDB database over one reused connection, returning each result cell as
 * a string in a caller's list or writing rows as separated lines to a file through write_l. sql
 * opens the connection when needed and handles BEGIN TRAN, COMMIT and ROLLBACK itself. Any other
 * statement runs inside the transaction from begin_transaction_b. The sw field is the state shared
 * by all methods: OFF when closed; ON for per-statement use, where each call ends by committing
 * and closing through close_v; and TRANSACTION after BEGIN TRAN, which keeps the connection open
 * until transaction resets sw. Database errors are reported in fields of z_n, with 5 returned.
 */
using System;
using System.Collections;
using System.Data;
using Hitachi.HiRDB;

public class sql_h_l
{
	//*****************************************************************
	//* クラス                                                        *
	//*                                                      2005.10.29 *
	//*****************************************************************
	z_l				z_n;
	/// <summary>
	/// sw holds OFF, ON or TRANSACTION. sw_begin is 1 while Transaction_n is begun but not yet
	/// ended. sw_file says whether rows go to the file rather than the list.
	/// </summary>
	int  				i, column, sw = 0, sw_begin = 0, sw_file,
					OFF = 0, ON = 1, TRANSACTION = 2;
	string				out_s, sep_s, user_id_s = "", db_s = "";
	/// <summary>
	/// Type names read with GetDateTime and formatted by z_n.datetime_s instead of ToString.
	/// </summary>
	string[]			dbtype_sx = {"DATE", "TIMESTAMP"};
	HiRDBConnection			Connection_n;
	HiRDBTransaction		Transaction_n;
	HiRDBCommand			Command_n;
	HiRDBDataReader			DataReader_n;
	write_l				write_n;
	//*****************************************************************
	//* コンストラクタ                                                *
	//*****************************************************************
	public sql_h_l(z_l z_ni)
	{
		z_n = z_ni;

		write_n = new write_l(z_n);

		Command_n = new HiRDBCommand();
		// A timeout of 0 lets a statement run with no time limit.
		Command_n.CommandTimeout = 0;
		Connection_n = new HiRDBConnection();

		if (OFF != sw)
			this.close_v(z_n.COMMIT);

		db_s = z_n.db_s;
		sw = OFF;}
	//*****************************************************************
	//* SQLを発行する関数                                             *
	//*****************************************************************
	public int sql(ArrayList data_ai, string command_si, string user_id_si, string passwd_si, string sql_si, string file_si, string add_si, string encode_si)
	{
		int		ret_ii = 0;
		string		sql_s;
		string		value_s;
		bool		read_b;

		z_n.db_cancel = -1;
		z_n.db_error_s = "";
		z_n.db_i_error_s = "";
		if ("SQL" == command_si)
			data_ai.Clear();

		// A different user id cannot reuse the open connection, so the pending transaction is
		// committed and the connection closed. A failed commit ends the call with 5.
		if (OFF != sw && user_id_si != user_id_s) {
			ret_ii = transaction(z_n.COMMIT);
			this.close_v(z_n.COMMIT);
			if (0 != ret_ii)
				goto end_sql;
		}
		user_id_s = user_id_si;

		if (OFF == sw) {
			try {	Connection_n.ConnectionString = "PDHOST=" + z_n.server_name_s
							      + ";userid=\"" + user_id_si
							      + "\";password=\"" + passwd_si + "\";";}
			catch (HiRDBException e)
			{
				hirdb_error_v(e);
				goto end_sql;
			}
			catch (Exception e)
			{
				z_n.err_s = "HiRDB/ConnectionString/" + e.Message;
				goto error_sql;
			}
			try {	Connection_n.Open();}
			catch (HiRDBException e)
			{
				Connection_n.Close();
				hirdb_error_v(e);
				goto end_sql;
			}
			catch (Exception e)
			{
				Connection_n.Close();
				z_n.err_s = "HiRDB/Open()" + e.Message;
				goto error_sql;
			}
			sw = ON;
		}

		// FILE2 is tested first because it also starts with FILE. FILE2 takes file_si as the whole
		// path, while FILE places it under z_n.path_s.
		if (command_si.StartsWith("FILE2")) {
			sw_file = ON;
			if (false == write_n.open_b(file_si, add_si, encode_si)) goto end_sql;
		} else if (command_si.StartsWith("FILE")) {
			sw_file = ON;
			if (false == write_n.open_b(z_n.path_s + z_n.DIR_S + file_si, add_si, encode_si)) goto end_sql;
		} else
			sw_file = OFF;

		sql_s = sql_si.ToUpper();

			//SQLをスキャン
		if (sql_s.StartsWith("BEGIN ")) {
			// Skips spaces after BEGIN, so "begin   tran" gives i = 8 and sets TRANSACTION mode. A
			// BEGIN without TRAN returns 0 and does nothing.
			i = 6;
			while (sql_si.Length > i)
			{
				if (' ' != sql_si[i])
					break;
				i++;
			}
			if (sql_s.Substring(i).StartsWith("TRAN")) {
				if (false == begin_transaction_b())
					goto end_sql;
				sw = TRANSACTION;
			}
			goto close_sql;
		} else if ((sql_s + " ").StartsWith("COMMIT ")) {
			if (0 != transaction(z_n.COMMIT))
				goto end_sql;
			goto close_sql;
		} else if ((sql_s + " ").StartsWith("ROLLBACK ")) {
			// transaction commits only when its argument equals z_n.COMMIT.
			if (0 != transaction(1))
				goto end_sql;
			goto close_sql;
		}

		// In ON mode each statement gets its own transaction, which the close_v at the end
		// commits. In TRANSACTION mode the one already begun is reused.
		if (ON == sw && false == begin_transaction_b())	//BEGIN TRANSACTION
			goto end_sql;

		z_n.sql_s = sql_si;
		Command_n.CommandText = sql_si;
		Command_n.Connection = Connection_n;
		try {	DataReader_n = Command_n.ExecuteReader();}
		catch (HiRDBException e)
		{
			hirdb_error_v(e);
			goto end_sql;
		}
		catch (Exception e)
		{
			z_n.err_s = "HiRDB/ExecuteReader()" + e.Message;
			goto error_sql;
		}
		z_n.db_record_cnt = z_n.db_column_cnt = z_n.db_affected_cnt = 0;
		z_n.db_error_s = "";
		z_n.db_i_error_s = "";
// goto result_sql restarts this loop for each further result set. db_record_cnt keeps counting
// across sets, while db_column_cnt and db_cancel describe the current set.
result_sql:	while (true) {
			z_n.db_column_cnt = DataReader_n.FieldCount;
			z_n.db_cancel = -1;
			for (i = 0; z_n.db_column_cnt > i; i++)
			{
				if ("Z_CANCEL" == DataReader_n.GetName(i))
				{
					z_n.db_cancel = i;
					break;
				}
			}
			// A negative RecordsAffected adds 0 to the total.
			z_n.db_affected_cnt += ((0 > DataReader_n.RecordsAffected) ? 0 : DataReader_n.RecordsAffected);
			while (true) {
				// A nonzero sql_limit stops reading after that many rows in total. close_sql
				// resets it to 0, so it lasts for one call.
				if (0 != z_n.sql_limit && z_n.sql_limit <= z_n.db_record_cnt)
					goto close_sql;
				try {	read_b = DataReader_n.Read();}
				catch (HiRDBException e)
				{
					hirdb_error_v(e);
					goto end_sql;
				}
				catch (Exception e)
				{
					z_n.err_s = "HiRDB/Read()" + e.Message;
					// This break and the one at NextResult leave the read loop. The break after
					// the loop then falls into error_sql.
					break;
				}
				if (false == read_b) {
					try {	if (true == DataReader_n.NextResult())
							goto result_sql;
					}
					catch (HiRDBException e)
					{
						hirdb_error_v(e);
						goto end_sql;
					}
					catch (Exception e)
					{
						z_n.err_s = "HiRDB/NextResult()" + e.Message;
						break;
					}
					goto close_sql;
				}
				z_n.db_record_cnt++;
				out_s = "";
				for (column = 0; column < z_n.db_column_cnt; ) {
					if (true == DataReader_n.IsDBNull(column))
						value_s = "";
					else if (-1 != Array.IndexOf(dbtype_sx, DataReader_n.GetDataTypeName(column).ToUpper())) {
						// A DATE keeps only the first 8 characters of the formatted text.
						value_s = z_n.datetime_s(DataReader_n.GetDateTime(column), 0);
						if ("DATE" == DataReader_n.GetDataTypeName(column).ToUpper())
							value_s = value_s.Substring(0, 8);
					} else {
						value_s = DataReader_n.GetValue(column).ToString().TrimEnd();
						// A byte array's ToString yields its type name, so that name marks it for
						// hex encoding: bytes 0A FF become "0AFF".
						if ("System.Byte[]" == value_s) {
							value_s = "";
							foreach (byte a in (byte[])DataReader_n.GetValue(column))
								value_s += a.ToString("X2");
						}
					}
					// column is advanced first, so column != db_column_cnt means more columns
					// follow. Separators go between values, and the line is written after the last
					// value.
					column++;
					if (OFF == sw_file)
						data_ai.Add(value_s);
					else {
						out_s += z_n.csv_out_s(ref sep_s, value_s, file_si);
						if (column != z_n.db_column_cnt)
							out_s += sep_s;
						else {
							if (false == write_n.write_b(out_s))
								goto end_sql;
						}
					}
				}
			}
			break;
		}
// Reached only by falling through from a non-HiRDB Read or NextResult failure. HiRDB errors jump
// to end_sql and keep the codes set by hirdb_error_v.
error_sql:;
		z_n.db_error_s = db_s + "?";
		z_n.db_i_error_s = "ERROR";
end_sql:;
		// Every failure returns 5. Success paths jump straight to close_sql with 0.
		ret_ii = 5;
		if (0 == z_n.sw_cgi)
			z_n.err3_s = sql_si;
		else
			z_n.err3_s = "";
close_sql:;
		write_n.close_v();

		z_n.sql_limit = 0;
		// DataReader_n may be null, or a reader from an earlier call, when no statement ran, as
		// after BEGIN TRAN. Any exception here is ignored.
		try {	DataReader_n.Close();}
		catch (Exception)
		{
			;
		}

		// In ON mode the connection is committed and closed after every call, failed ones
		// included.
		if (ON == sw)
			this.close_v(z_n.COMMIT);
		return ret_ii;}
	//****************************************
	//*           TRANSACTION開始            *
	//****************************************
	bool begin_transaction_b()
	{
		// Transaction_n is begun only when sw_begin is 0, and it is always attached to Command_n.
		// A HiRDBException whose db_error_s equals "H-24012" is cleared and counts as success.
		try {	if (0 == sw_begin) {
				Transaction_n = Connection_n.BeginTransaction();
				sw_begin = 1;
			}
			Command_n.Transaction = Transaction_n;
		}
		catch (HiRDBException e)
		{
			hirdb_error_v(e);
			if ("H-24012" != z_n.db_error_s)
				return false;
			z_n.db_error_s = "";
			z_n.err_s = "";
			z_n.db_i_error_s = "";
		}
		return true;}
	//*****************************************************************
	//* 致命的エラー処理                                              *
	//*****************************************************************
	void hirdb_error_v(HiRDBException e_ti)
	{
		// db_error_s is db_s plus the error code. db_i_error_s becomes EXIST, NOT_EXIST or
		// DUPLICATE_KEY when z_n.equal_b matches the listed codes, and stays ERROR otherwise.
		z_n.err_s = e_ti.Message;
		z_n.db_i_error_s = "ERROR";
		z_n.db_error_s = db_s + e_ti.ErrorCode;
		if (true == z_n.equal_b(z_n.db_error_s, "H-601", "H-664"))
			z_n.db_i_error_s = "EXIST";
		else if (true == z_n.equal_b(z_n.db_error_s, "H-204", "H-529"))
			z_n.db_i_error_s = "NOT_EXIST";
		else if (true == z_n.equal_b(z_n.db_error_s, "H-803"))
			z_n.db_i_error_s = "DUPLICATE_KEY";
	}//*****************************************************************
	//* TRANSACTION処理                                               *
	//*****************************************************************
	public int transaction(int commit_ii)
	{
		int	error_ii = 0;
		// With no connection open, nothing happens and 0 is returned.
		if (OFF != sw) {
			try {
				if (1 == sw_begin) {
					// sw_begin is cleared before Commit or Rollback, so even after a failure the
					// next begin_transaction_b starts a new transaction.
					sw_begin = 0;
					if (z_n.COMMIT == commit_ii)
						Transaction_n.Commit();
					else
						Transaction_n.Rollback();
				}
			}
			catch (HiRDBException e)
			{
				// Errors are recorded in z_n only in TRANSACTION mode. In ON mode only the return
				// of 1 reports them.
				if (TRANSACTION == sw)
					hirdb_error_v(e);
				error_ii = 1;
			}
			catch (Exception e)
			{
				if (TRANSACTION == sw) {
					z_n.err_s = "HiRDB/Transaction/" + e.Message;
					z_n.db_i_error_s = "ERROR";
				}
				error_ii = 1;
			}
			// Leaving TRANSACTION mode here means that after a COMMIT or ROLLBACK statement, sql
			// sees ON and closes the connection.
			sw = ON;
		}
		return error_ii;}
	//*****************************************************************
	//* パラメタプロシジャーを終了とする全ての処理の終了              *
	//*****************************************************************
	public void close_v(int commit_ii)
	{
		// Ends the pending transaction as commit_ii says, then closes any open connection and sets
		// sw to OFF so the next sql call reopens it.
		transaction(commit_ii);

		if (OFF != sw)
		{
			transaction(z_n.COMMIT);	//注意
			Connection_n.Close();
		}
		sw = OFF;
	}
}
