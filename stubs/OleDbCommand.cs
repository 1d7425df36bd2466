// Stand-in for System.Data.OleDb's OleDbCommand and OleDbDataAdapter on the Access engine. The SQL
// goes to SQLite; the Access forms that SQLite lacks are turned into SQLite first: a stored
// procedure called by name (CommandType.StoredProcedure) with its parameters bound by position,
// EXECUTE or EXEC name with literal arguments, ? placeholders bound by position, and
// CREATE PROCEDURE name (@p TYPE, ...) AS statement, which keeps the procedure in the table
// MSysProcedures of the database file. The adapter types each column from its declared type.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbCommand
	{
		private readonly string commandText;
		private readonly OleDbConnection connection;
		private readonly OleDbTransaction transaction;

		public OleDbCommand(string cmdText, OleDbConnection connection, OleDbTransaction transaction)
		{
			commandText = cmdText;
			this.connection = connection;
			this.transaction = transaction;
		}

		public CommandType CommandType { get; set; } = CommandType.Text;

		public List<IDbDataParameter> Parameters { get; } = new List<IDbDataParameter>();

		public int ExecuteNonQuery()
		{
			return Run(() =>
			{
				using (SqliteCommand command = Translate())
					return command.ExecuteNonQuery();
			});
		}

		internal static T Run<T>(Func<T> work)
		{
			try
			{
				return work();
			}
			catch (SqliteException err)
			{
				throw new OleDbException(err.Message, err);
			}
		}

		internal SqliteCommand Translate()
		{
			SqliteCommand command = new SqliteCommand("", connection, transaction?.Inner);
			string text = commandText.Trim();
			List<object> values = Parameters.Select(p => p.Value ?? DBNull.Value).ToList();
			Match call = Regex.Match(text, @"^EXEC(?:UTE)?\s+(\w+)(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			Match create = Regex.Match(text, @"^CREATE\s+PROCEDURE\s+(\w+)\s*\((.*?)\)\s*AS\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (CommandType == CommandType.StoredProcedure || call.Success)
			{
				string name = CommandType == CommandType.StoredProcedure ? text : call.Groups[1].Value;
				if (CommandType != CommandType.StoredProcedure)
					values = Regex.Matches(call.Groups[2].Value, @"'((?:[^']|'')*)'|[^\s,]+")
						.Select(m => m.Groups[1].Success ? m.Groups[1].Value.Replace("''", "'") : long.TryParse(m.Value, out long number) ? number : (object)m.Value)
						.ToList();
				using SqliteCommand lookup = new SqliteCommand("SELECT Parameters, Body FROM MSysProcedures WHERE Name = @name", connection, command.Transaction);
				lookup.Parameters.AddWithValue("@name", name);
				using (SqliteDataReader procedure = lookup.ExecuteReader())
				{
					if (!procedure.Read())
						throw new OleDbException("The procedure " + name + " is not in the database.", null);
					string[] names = procedure.GetString(0).Split(',', StringSplitOptions.RemoveEmptyEntries);
					if (names.Length != values.Count)
						throw new OleDbException(name + " takes " + names.Length + " parameters, not " + values.Count + ".", null);
					command.CommandText = procedure.GetString(1);
					for (int i = 0; i < names.Length; i++)
						command.Parameters.AddWithValue(names[i], values[i]);
				}
			}
			else if (create.Success)
			{
				command.CommandText = "CREATE TABLE IF NOT EXISTS MSysProcedures (Name TEXT PRIMARY KEY COLLATE NOCASE, Parameters TEXT, Body TEXT);"
					+ " INSERT INTO MSysProcedures VALUES (@name, @parameters, @body)";
				command.Parameters.AddWithValue("@name", create.Groups[1].Value);
				command.Parameters.AddWithValue("@parameters", string.Join(",", Regex.Matches(create.Groups[2].Value, @"@\w+").Select(m => m.Value)));
				command.Parameters.AddWithValue("@body", create.Groups[3].Value);
			}
			else
			{
				int position = 0;
				command.CommandText = Regex.Replace(text, @"'(?:[^']|'')*'|\?", m => m.Value == "?" ? "@p" + position++ : m.Value);
				for (int i = 0; i < values.Count; i++)
					command.Parameters.AddWithValue("@p" + i, values[i]);
			}
			return command;
		}
	}

	public class OleDbDataAdapter
	{
		private readonly OleDbCommand selectCommand;

		public OleDbDataAdapter(OleDbCommand selectCommand)
		{
			this.selectCommand = selectCommand;
		}

		/// <summary>
		/// This stub always adds one column per result field and returns the table's whole row
		/// count, so filling a table that already has a column of that name throws;
		/// OleDbDataAdapter.Fill instead matches existing columns by name and returns the number of
		/// rows it added or refreshed.
		/// </summary>
		public int Fill(DataTable dataTable)
		{
			return OleDbCommand.Run(() =>
			{
				using (SqliteCommand command = selectCommand.Translate())
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					for (int i = 0; i < reader.FieldCount; i++)
						dataTable.Columns.Add(reader.GetName(i), FieldType(reader.GetDataTypeName(i)));
					while (reader.Read())
					{
						object[] values = new object[reader.FieldCount];
						for (int i = 0; i < values.Length; i++)
							values[i] = reader.IsDBNull(i) ? DBNull.Value
								: Convert.ChangeType(reader.GetValue(i), dataTable.Columns[i].DataType, CultureInfo.InvariantCulture);
						dataTable.Rows.Add(values);
					}
					return dataTable.Rows.Count;
				}
			});
		}

		// Access's column types by the names its DDL gives them; an expression's column keeps
		// whatever SQLite returns.
		private static Type FieldType(string declaredType)
		{
			switch (declaredType.Split('(')[0].Trim().ToUpperInvariant())
			{
				case "INTEGER": case "LONG": case "COUNTER": return typeof(int);
				case "SMALLINT": case "SHORT": return typeof(short);
				case "TINYINT": case "BYTE": return typeof(byte);
				case "BIT": case "YESNO": return typeof(bool);
				case "DATETIME": case "DATE": return typeof(DateTime);
				case "DOUBLE": case "FLOAT": return typeof(double);
				case "REAL": case "SINGLE": return typeof(float);
				case "CHAR": case "VARCHAR": case "TEXT": case "MEMO": return typeof(string);
				default: return typeof(object);
			}
		}
	}
}
