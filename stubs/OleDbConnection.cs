// Stand-in for System.Data.OleDb's OleDbConnection and OleDbTransaction on an Access database,
// which OLE DB cannot open on Linux: the file that the connection string's Data Source names is
// opened with SQLite instead, and its transactions are handed on as OleDbTransaction.
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection : SqliteConnection
	{
		public OleDbConnection(string connectionString)
			: base("Data Source=" + new DbConnectionStringBuilder { ConnectionString = connectionString }["Data Source"])
		{
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			return new OleDbTransaction(base.BeginTransaction(isolationLevel));
		}
	}

	public sealed class OleDbTransaction : DbTransaction
	{
		internal readonly SqliteTransaction Inner;

		internal OleDbTransaction(SqliteTransaction inner)
		{
			Inner = inner;
		}

		protected override DbConnection DbConnection => Inner.Connection;

		public override IsolationLevel IsolationLevel => Inner.IsolationLevel;

		public override void Commit() => Inner.Commit();

		public override void Rollback() => Inner.Rollback();
	}
}
