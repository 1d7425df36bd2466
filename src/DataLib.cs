using System.Data;
using System.Data.OleDb;

namespace Bralerio.Shared.DataAccess
{
	/// <summary>
	/// Runs the data-access layer's queries and commands on one OLE DB connection, opened on
	/// first use and shared by every master made on this object.
	/// </summary>
	public class DataLib
	{
		OleDbConnection connection			= null;

		public DataLib(string connectionString)
		{
			connection						= new OleDbConnection(connectionString);
		}

		/// <summary>
		/// Returns the connection open; callers begin their transactions on it.
		/// </summary>
		public IDbConnection GetConnection()
		{
			if (connection.State != ConnectionState.Open)
				connection.Open();
			return connection;
		}

		public DataTable GetDataTable(string strSQLQuery)
		{
			return GetDataTable(null, strSQLQuery, null);
		}

		/// <summary>
		/// Returns the rows in a table that has the columns even when no row matches; the query
		/// runs inside trans when one is given, and the parameters bind to its ? by position.
		/// </summary>
		public DataTable GetDataTable(IDbTransaction trans, string strSQLQuery, IDbDataParameter[] parameters)
		{
			DataTable dataTable				= new DataTable();
			new OleDbDataAdapter(CreateCommand(trans, CommandType.Text, strSQLQuery, parameters)).Fill(dataTable);
			return dataTable;
		}

		public int ExecuteNonQuery(IDbTransaction trans, CommandType commandType, string commandText, IDbDataParameter[] parameters)
		{
			return CreateCommand(trans, commandType, commandText, parameters).ExecuteNonQuery();
		}

		public int ExecuteNonQuery(IDbTransaction trans, CommandType commandType, string commandText)
		{
			return ExecuteNonQuery(trans, commandType, commandText, null);
		}

		public int ExecuteNonQuery(CommandType commandType, string commandText, IDbDataParameter[] parameters)
		{
			return ExecuteNonQuery(null, commandType, commandText, parameters);
		}

		public int ExecuteNonQuery(CommandType commandType, string commandText)
		{
			return ExecuteNonQuery(null, commandType, commandText, null);
		}

		private OleDbCommand CreateCommand(IDbTransaction trans, CommandType commandType, string commandText, IDbDataParameter[] parameters)
		{
			GetConnection();
			OleDbCommand command			= new OleDbCommand(commandText, connection, (OleDbTransaction)trans);
			command.CommandType				= commandType;
			if (parameters != null)
			{
				foreach (IDbDataParameter parameter in parameters)
					command.Parameters.Add(parameter);
			}
			return command;
		}
	}
}
