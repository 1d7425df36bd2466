using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MI;

namespace Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI
{
	/// <summary>
	/// Checks a master row against the values that must stay unique in its table.
	/// </summary>
	internal class MasterValidate
	{
		// For each master: its table, its id column, then the columns whose values together may
		// stand in one row only.
		static readonly Dictionary<MIDEMaster, string[]> uniqueKeys = new Dictionary<MIDEMaster, string[]>
		{
			{ MIDEMaster.UXAgenMast,		new string[] { "UXAgenMast", "AgenID", "InsuID", "AgenCode" } },
			{ MIDEMaster.UXCommBillMast,	new string[] { "UXCommBillMast", "CommBillID", "BillCode" } },
			{ MIDEMaster.NAVEntry,			new string[] { "UXNAVHist", "NAVID", "FundID", "NAVDate" } },
			{ MIDEMaster.Rider,				new string[] { "UXRideMast", "RideID", "InsuID", "RideName" } },
			{ MIDEMaster.ULIPFund,			new string[] { "UXFundMast", "FundID", "InsuID", "FundName" } },
		};

		DataLib dataLibrary					= null;

		internal MasterValidate(DataLib datalib)
		{
			dataLibrary						= datalib;
		}

		/// <summary>
		/// True when no other row of the master (another id) holds the row's unique values; a new
		/// row, with no id yet, is checked against every stored row.
		/// </summary>
		internal bool CheckUniqueValidation(DataRow masterRow, MIDEMaster master)
		{
			string[] key					= uniqueKeys[master];
			string strSQLQuery				= "SELECT " + key[1] + " FROM " + key[0] + " WHERE " + key[1] + " <> ?";
			IDbDataParameter[] parameters	= new IDbDataParameter[key.Length - 1];

			parameters[0]					= new OleDbParameter("@" + key[1], OleDbType.Integer);
			parameters[0].Value				= masterRow[key[1]] == System.DBNull.Value ? 0 : masterRow[key[1]];
			for (int i = 2; i < key.Length; i++)
			{
				strSQLQuery					+= " AND " + key[i] + " = ?";
				parameters[i - 1]			= new OleDbParameter("@" + key[i], OleDbType.Variant);
				parameters[i - 1].Value		= masterRow[key[i]];
			}
			return dataLibrary.GetDataTable(null, strSQLQuery, parameters).Rows.Count == 0;
		}
	}
}
