// Stand-in for Oracle.DataAccess.Client (ODP.NET): no build of it is served for net48 and no Oracle server runs here.
// It holds only what src/sql_o_l.cs and 002_part/src/program_l.cs (a using) need; Open() always fails with ORA-12541.
using System.Data.Common;

namespace Oracle.DataAccess.Client {
	public class OracleException : DbException {
		public int Number = 12541;
		public OracleException() : base("ORA-12541: TNS:no listener (Oracle.DataAccess.Client stand-in: no Oracle server here)") { }
	}
	public class OracleConnection {
		public string ConnectionString { get; set; }
		public void Open() { throw new OracleException(); }
		public void Close() { }
		public OracleTransaction BeginTransaction() { throw new OracleException(); }
	}
	public class OracleTransaction {
		public void Commit() { throw new OracleException(); }
		public void Rollback() { throw new OracleException(); }
	}
	public class OracleCommand {
		public int CommandTimeout { get; set; }
		public string CommandText { get; set; }
		public OracleConnection Connection { get; set; }
		public OracleTransaction Transaction { get; set; }
		public OracleDataReader ExecuteReader() { throw new OracleException(); }
	}
	// never reached: no connection opens
	public class OracleDataReader {
		public int FieldCount { get { throw new OracleException(); } }
		public int RecordsAffected { get { throw new OracleException(); } }
		public string GetName(int i) { throw new OracleException(); }
		public bool Read() { throw new OracleException(); }
		public bool NextResult() { throw new OracleException(); }
		public void Close() { }
		public bool IsDBNull(int i) { throw new OracleException(); }
		public System.Type GetFieldType(int i) { throw new OracleException(); }
		public string GetDataTypeName(int i) { throw new OracleException(); }
		public System.DateTime GetDateTime(int i) { throw new OracleException(); }
		public object GetValue(int i) { throw new OracleException(); }
	}
}
