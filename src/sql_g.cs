/*
 * Delegates matching each database class's sql and close_v, so callers can switch drivers.
 */
using System.Collections;

/// <summary>sql:SQL実行(各DBのsql_?_l.sql)  close_v:切断(各DBのsql_?_l.close_v)</summary>
public delegate int sql(ArrayList data_ai, string command_si, string user_id_si, string passwd_si, string sql_si, string file_si, string add_si, string encode_si);
public delegate void close_v(int commit_ii);
