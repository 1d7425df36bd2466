using System;
using System.Data;
using System.IO;
using Bralerio.Shared.DataAccess;

namespace Bralerio.Tests
{
	internal static class TestDatabase
	{
		// A fresh database file made from the schema script that ships with the library.
		internal static DataLib Create()
		{
			DataLib dataLib = new DataLib("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.GetTempFileName());
			foreach (string statement in File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Schema.sql")).Split(';'))
				if (statement.Trim() != "")
					dataLib.ExecuteNonQuery(CommandType.Text, statement);
			return dataLib;
		}

		internal static int Count(DataLib dataLib, string table)
		{
			return dataLib.GetDataTable("SELECT * FROM " + table).Rows.Count;
		}
	}
}
