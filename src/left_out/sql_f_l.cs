/*
 * Runs SQL text on a Symfoware database for the shared z_l context and returns each column value
 * as a string. The values go either into an ArrayList or, as separated lines, through write_l. sql
 * connects on first use and keeps the connection across calls. Texts for BEGIN TRAN, COMMIT and
 * ROLLBACK drive the transaction methods and are not executed. The field sw holds the connection
 * state shared by sql, transaction and close_v, and every outcome is reported through fields of
 * z_n.
 */
using System;
using System.Collections;
using System.Data;
using Fujitsu.Symfoware.Client;

//############################################################################
//##  Symfoware
//############################################################################
public class sql_f_l {
 private z_l   z_n  = null;
 private int   i    = 0;

 /// <summary>
 /// OFF means not connected, ON means connected with no explicit transaction, and TRANSACTION means
 /// connected inside a transaction begun by BEGIN TRAN.
 /// </summary>
 private int   sw   = 0;
 private int   column = 0;
 private int   sw_file = 0;
 private int   OFF  = 0;
 private int   ON   = 1;
 private int   TRANSACTION = 2;
 private string user_id_s  = "";
 private string    out_s = "";
 private string    sep_s = null;
 private string connection_s  = "";
 private string db_s  = "";
 private SymfowareConnection Connection_n  = null;
 private SymfowareTransaction             Transaction_n = null;
 private SymfowareCommand                 Command_n     = null;
 private SymfowareDataReader              DataReader_n  = null;

 private write_l write_n = null;

 /// <summary>
 /// Values whose type name is listed here are read with GetDateTime and formatted by z_n.datetime_s
 /// rather than ToString.
 /// </summary>
 private string[] dbtype_sx = { "datetime", "date", "DBTYPE_DATE", "DBTYPE_DBDATE", "DBTYPE_DBTIME", "DBTYPE_DBTIMESTAMP", "DBTYPE_FILETIME" };

 public sql_f_l( z_l z_ni ) {
  z_n = z_ni;

  write_n = new write_l( z_n );

  Command_n     = new SymfowareCommand();
  Command_n.CommandTimeout = 0;
  Connection_n  = new SymfowareConnection();
  if( OFF != sw ) close_v( z_n.COMMIT );

  db_s = z_n.db_s;

  Command_n.CommandTimeout = z_n.timeout_sql;

  connection_s = "Server=" + z_n.server_name_s + ";";

  sw = OFF;
 }

 /// <summary>
 /// Returns 0 on success or 5 on failure, with details left in z_n.err_s, db_error_s, db_i_error_s
 /// and err3_s. Without a FILE command, values go into data_ai one after another in row order, so
 /// z_n.db_column_cnt gives the row width.
 /// </summary>
 public int sql( ArrayList data_ai, string command_si, string user_id_si, string passwd_si, string sql_si, string file_si, string add_si, string encode_si ) {
  int ret_ii = 0;
  z_n.db_cancel = -1;
  z_n.db_error_s = "";
  z_n.db_i_error_s = "";

  if( "SQL" == command_si ) data_ai.Clear();

  // A new user id while connected commits any open transaction and disconnects, so the code below
  // logs in as that user; a failed commit ends the call with 5.
  if( OFF != sw && user_id_si != user_id_s ) {
   ret_ii = transaction( z_n.COMMIT );
   close_v( z_n.COMMIT );
   if( 0 != ret_ii ) goto end_sql;
  }
  user_id_s = user_id_si;

  if( OFF == sw ) {

   try {
    Connection_n.ConnectionString = connection_s
           + "Database=I_" + z_n.system_s + ";"
           + "User ID="  + z_n.sql_char_s( user_id_s ) + ";"
           + "Password=" + z_n.sql_char_s( passwd_si ) + ";"
           + "connect timeout=" + z_n.timeout_connect + ";"
           + "Port=26551;" ;
   } catch( SymfowareException e ) {
    sql_error( e );
    goto end_sql;
   } catch( Exception e ) {
    z_n.err_s = "SymfowareClient/ConnectionString/" + e.Message;
    goto error_sql;
   }

   try {
    Connection_n.Open();
   } catch( SymfowareException e ) {
    sql_error( e );
    goto end_sql;
   } catch( Exception e ) {
    z_n.err_s = "SymfowareClient/Open()" + e.Message;
    goto error_sql;
   }
   sw = ON;
  }

  // FILE2 is tested first because it also starts with FILE; FILE2 uses file_si as given, while
  // FILE places it under z_n.path_s.
  if( command_si.StartsWith( "FILE2" ) ) {
   sw_file = ON;
   if( ! write_n.open_b( file_si, add_si, encode_si ) ) goto end_sql;
  }
  else
  if( command_si.StartsWith( "FILE" ) ) {
   sw_file = ON;
   if( ! write_n.open_b( z_n.path_s 
                       + z_n.DIR_S + file_si, add_si, encode_si ) ) goto end_sql;
  }
  else sw_file = OFF;

  string sql_s = sql_si.ToUpper();
  if( sql_s.StartsWith( "BEGIN " ) ) {
   // Skips any further spaces, so for "begin   tran" i stops at 8 and the upper-cased rest starts
   // with TRAN.
   for( i = 6; sql_si.Length > i; i ++ ) if( ' ' != sql_si[i] ) break;
   if( sql_s.Substring( i ).StartsWith( "TRAN" ) ) {
    // BEGIN TRAN only starts a transaction on a plain open connection, and the text is never sent
    // to the database.
    if( ON == sw ) {
     Transaction_n = Connection_n.BeginTransaction();
     Command_n.Transaction = Transaction_n;
     sw = TRANSACTION;
    }
    goto close_sql;
   }
  }
  if( ( sql_s + " " ).StartsWith( "COMMIT " ) ) {
   if( 0 != transaction( z_n.COMMIT ) ) goto end_sql;
   goto close_sql;
  }
  if( ( sql_s + " " ).StartsWith( "ROLLBACK " ) ) {
   if( 0 != transaction( 1 ) ) goto end_sql;
   goto close_sql;
  }

  z_n.sql_s = sql_si;
  Command_n.CommandText = sql_si;
  Command_n.Connection = Connection_n;
  try {
   DataReader_n = Command_n.ExecuteReader();
  } catch( SymfowareException e ) {
   sql_error( e );
   goto end_sql;
  } catch( Exception e ) {
   z_n.err_s = "SymfowareClient/ExecuteReader()" + e.Message;
   goto error_sql;
  }

  z_n.db_affected_cnt = z_n.db_column_cnt = z_n.db_record_cnt = 0;
  z_n.db_error_s = "";
  z_n.db_i_error_s = "";

  while( true ) {
   z_n.db_column_cnt = DataReader_n.FieldCount;
   z_n.db_cancel = -1;
   // db_cancel holds the index of a column named Z_CANCEL in this result set, or -1 when there is
   // none.
   for( i = 0; z_n.db_column_cnt > i; i ++ )
    if( "Z_CANCEL" == DataReader_n.GetName( i ) ) {
     z_n.db_cancel = i;
     break;
    }

   // A negative RecordsAffected, meaning no count, adds nothing.
   z_n.db_affected_cnt += ( 0 > DataReader_n.RecordsAffected ) ? 0 : DataReader_n.RecordsAffected;

   while( true ) {
    // A nonzero sql_limit caps the rows read across all result sets of this call; it is reset to 0
    // on exit.
    if( 0 != z_n.sql_limit && z_n.sql_limit <= z_n.db_record_cnt ) goto close_sql;
    bool read_b = false;
    try {
     read_b = DataReader_n.Read();
    } catch( SymfowareException e ) {
     sql_error( e );
     goto end_sql;
    } catch( Exception e ) {
     z_n.err_s = "SymfowareClient/Read()" + e.Message;
     goto error_sql;
    }
    // A further result set restarts the outer loop to reread its columns; with none left the call
    // ends with 0.
    if( ! read_b ) {
     try {
      if( DataReader_n.NextResult() ) break;
     } catch( SymfowareException e ) {
      sql_error( e );
      goto end_sql;
     } catch( Exception e ) {
      z_n.err_s = "SymfowareClient/NextResult()" + e.Message;
      goto error_sql;
     }
     goto close_sql;
    }
    z_n.db_record_cnt ++;

    column = 0;
    out_s = "";
    while( column < z_n.db_column_cnt ) {
     string value_s;
     if( DataReader_n.IsDBNull(column) ) {
      value_s = "";
     } else if( -1 != Array.IndexOf( dbtype_sx, DataReader_n.GetDataTypeName(column) ) ) {
      value_s = z_n.datetime_s( DataReader_n.GetDateTime(column), 0 );
      if( "date" == DataReader_n.GetDataTypeName(column) ) value_s = value_s.Substring( 0, 8 );
     } else {
      value_s = DataReader_n.GetValue(column).ToString().TrimEnd();
      // Byte arrays become upper-case hex, two digits per byte, so bytes 0x0A and 0xFF give
      // "0AFF".
      if( value_s == "System.Byte[]" ) {
       value_s = "";
       foreach( byte j in (byte[])DataReader_n.GetValue(column) ) value_s += j.ToString( "X2" );
      }
     }
     column ++;

     if( OFF == sw_file ) {
      data_ai.Add( value_s );
     } else {
      out_s += z_n.csv_out_s( ref sep_s, value_s, file_si );
      // column was already incremented, so equality means this is the last column and the finished
      // line is written.
      if( column != z_n.db_column_cnt ) out_s += sep_s;
                                   else if( ! write_n.write_b( out_s ) ) goto end_sql;
     }
    }
   }
  }
  // The labels fall through: error_sql adds a generic code, end_sql sets the failure return and
  // the SQL text, and close_sql runs on every exit.
  error_sql:
  z_n.db_error_s = db_s + "?";
  z_n.db_i_error_s = "ERROR";

  end_sql:
  ret_ii = 5;
  if( 0 == z_n.sw_cgi ) z_n.err3_s = sql_si;
                   else z_n.err3_s = "";

  close_sql:
  write_n.close_v();

  z_n.sql_limit = 0;
  // The reader may already be closed or may not exist yet, so errors from Close are ignored.
  try {
   DataReader_n.Close();
  } catch( System.Exception ){
  }
  return ret_ii;
 }

 private void sql_error( SymfowareException e_ti ) {
  z_n.err_s = "";
  z_n.db_i_error_s = "ERROR";
  for( i = 0; i < e_ti.Errors.Count; i ++ ) z_n.err_s += e_ti.Errors[i].Message;
  // The number of the last listed error, prefixed with db_s, picks the db_i_error_s category
  // below.
  z_n.db_error_s = db_s + e_ti.Errors[i-1].Number.ToString();
  if( z_n.equal_b( z_n.db_error_s, "F-3003", "F-3100", "F-3505", "F-4061", "F-4675" ) ) z_n.db_i_error_s = "EXIST";
  else if( z_n.equal_b( z_n.db_error_s, "F-3101", "F-3600" ) ) z_n.db_i_error_s = "NOT_EXIST";  
  else if( z_n.equal_b( z_n.db_error_s, "F-???" ) ) z_n.db_i_error_s = "DUPLICATE_KEY";  
 }

 /// <summary>
 /// Does nothing outside a transaction. Inside one, it returns 1 if Commit or Rollback fails, and
 /// in either case sets sw back to ON while keeping the connection open.
 /// </summary>
 public int transaction( int commit_ii ) {
  int ret_ii = 0;
  if( TRANSACTION == sw ) {
   try {
    if( z_n.COMMIT == commit_ii ) Transaction_n.Commit();
                             else Transaction_n.Rollback();
   } catch( SymfowareException e ) {
    sql_error( e );
    ret_ii = 1;
   } catch( Exception e ) {
    z_n.err_s = "SymfowareClient/Transaction/" + e.Message;
    ret_ii = 1;
   }
   sw = ON;
  }
  return ret_ii;
 }

 public void close_v( int commit_ii ) {
  transaction( commit_ii );
  if( OFF != sw ) {
   transaction( z_n.COMMIT );
   Connection_n.Close();
  }
  sw = OFF;
 }
}
