// Stand-in for Oracle.DataAccess.Client (ODP.NET): no build of it is served for net48 and no Oracle server runs here.
// Only what src/sql_o_l.cs needs; Open() always fails with ORA-12541: no more runs.
using System.Data;
using System.Data.Common;

namespace Oracle.DataAccess.Client {
	public class OracleException : DbException {
		public int Number = 12541;
		public OracleException() : base("ORA-12541: TNS:no listener (Oracle.DataAccess.Client stand-in: no Oracle server here)") { }
	}
	public class OracleConnection : DbConnection {
		public override string ConnectionString { get; set; }
		public override string Database => "";
		public override string DataSource => "";
		public override string ServerVersion => "";
		public override ConnectionState State => ConnectionState.Closed;
		/// <summary>
		/// Open always throws this ORA-12541 exception in this stub, unlike ODP.NET, which connects
		/// to the server named by ConnectionString; State therefore always stays Closed.
		/// </summary>
		public override void Open() => throw new OracleException();
		public override void Close() { }
		public override void ChangeDatabase(string s) { }
		protected override DbTransaction BeginDbTransaction(IsolationLevel l) => null;
		protected override DbCommand CreateDbCommand() => null;
	}
	public class OracleCommand : DbCommand {
		public override string CommandText { get; set; }
		public override int CommandTimeout { get; set; }
		public override CommandType CommandType { get; set; }
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get; set; }
		protected override DbConnection DbConnection { get; set; }
		protected override DbTransaction DbTransaction { get; set; }
		protected override DbParameterCollection DbParameterCollection => null;
		protected override DbParameter CreateDbParameter() => null;
		protected override DbDataReader ExecuteDbDataReader(CommandBehavior b) => null;
		public override int ExecuteNonQuery() => 0;
		public override object ExecuteScalar() => null;
		public override void Cancel() { }
		public override void Prepare() { }
	}
}
