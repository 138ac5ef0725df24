// Stand-in for IBM.Data.DB2 (IBM's DB2 .NET provider): no build of it is served for net48 and no DB2 server runs here.
// It holds only what sql_i_l (src/sql_i_l.cs) needs; Open() always fails with SQL30081N (SQLCODE -30081, communication error).
using System.Collections.Generic;
using System.Data.Common;

namespace IBM.Data.DB2 {
	public class DB2Error {
		public int NativeError { get { return -30081; } }
		public string Message { get { return "SQL30081N no DB2 server here (IBM.Data.DB2 stand-in)"; } }
	}
	public class DB2Exception : DbException {
		public List<DB2Error> Errors = new List<DB2Error> { new DB2Error() };
		public DB2Exception() : base(new DB2Error().Message) { }
	}
	public class DB2Connection {
		public string ConnectionString { get; set; }
		public void Open() { throw new DB2Exception(); }
		public void Close() { }
		public DB2Transaction BeginTransaction() { throw new DB2Exception(); }
	}
	public class DB2Transaction {
		public void Commit() { throw new DB2Exception(); }
		public void Rollback() { throw new DB2Exception(); }
	}
	public class DB2Command {
		public int CommandTimeout { get; set; }
		public string CommandText { get; set; }
		public DB2Connection Connection { get; set; }
		public DB2Transaction Transaction { get; set; }
		public DB2DataReader ExecuteReader() { throw new DB2Exception(); }
	}
	// never reached: no connection opens
	public class DB2DataReader {
		public int FieldCount { get { throw new DB2Exception(); } }
		public int RecordsAffected { get { throw new DB2Exception(); } }
		public string GetName(int i) { throw new DB2Exception(); }
		public bool Read() { throw new DB2Exception(); }
		public bool NextResult() { throw new DB2Exception(); }
		public void Close() { }
		public bool IsDBNull(int i) { throw new DB2Exception(); }
		public string GetDataTypeName(int i) { throw new DB2Exception(); }
		public System.DateTime GetDateTime(int i) { throw new DB2Exception(); }
		public object GetValue(int i) { throw new DB2Exception(); }
	}
}
