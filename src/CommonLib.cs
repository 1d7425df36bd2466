using System;
using System.Data;
using Bralerio.Shared.DataAccess;

namespace Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI
{
	/// <summary>
	/// What the masters share beside their own procedures.
	/// </summary>
	internal class CommonLib
	{
		DataLib dataLibrary					= null;

		internal CommonLib(DataLib datalib)
		{
			dataLibrary						= datalib;
		}

		/// <summary>
		/// Returns the highest id in the column plus one, or 1 for an empty table. It reads inside
		/// trans when one is given, so that the id and the row saved under it share a transaction.
		/// </summary>
		internal int GetMasterNewID(string tableName, string columnName, IDbTransaction trans)
		{
			DataTable highest				= dataLibrary.GetDataTable(trans, "SELECT MAX(" + columnName + ") FROM " + tableName, null);
			return highest.Rows[0][0] == System.DBNull.Value ? 1 : Convert.ToInt32(highest.Rows[0][0]) + 1;
		}
	}
}
