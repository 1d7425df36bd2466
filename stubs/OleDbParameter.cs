// Stand-in for System.Data.OleDb's OleDbParameter, OleDbType and OleDbException: a parameter keeps
// its name and value for the stand-in OleDbCommand, which binds it by position; the engine's
// errors (SQLite's, and an unknown procedure) are thrown as OleDbException.
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
	public enum OleDbType
	{
		Boolean, Char, Date, DBDate, Double, Integer, Single, SmallInt, TinyInt, VarChar, Variant
	}

	public class OleDbParameter : SqliteParameter
	{
		public OleDbParameter(string name, OleDbType dataType) : this(name, dataType, 0)
		{
		}

		public OleDbParameter(string name, OleDbType dataType, int size) : base(name, null)
		{
			Size = size;
		}
	}

	public sealed class OleDbException : DbException
	{
		internal OleDbException(string message, System.Exception innerException) : base(message, innerException)
		{
		}
	}
}
