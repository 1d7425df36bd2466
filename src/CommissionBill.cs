/*
 * Reads, saves and deletes commission bill records through a shared DataLib, using stored
 * procedures for the bill rows. A save draws a new ID when the bill has none, then runs the insert
 * or update procedure without a transaction. A delete is skipped, and returns false, when
 * received-commission rows still point at the bill. OleDb failures are rethrown wrapped in the
 * application's Exception type.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Bralerio.AppServices.Exception;
using Bralerio.Shared.DataAccess;

namespace Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI
{
	/// <summary>
	/// Summary description for CommissionBill.
	/// </summary>
    internal class CommissionBill
	{
		#region Member Variables

		
		/// <summary>
		/// Supplied by the caller and used for every query below; the parameterless constructor
		/// leaves it null.
		/// </summary>
		DataLib dataLibrary				= null;
		#endregion
		
		
		#region Constructor
		internal CommissionBill()
		{
		}

		internal CommissionBill(DataLib datalib)
		{
			dataLibrary	= datalib;
		}
		#endregion

		/// <summary>
		/// The column is bracketed, any single quote is doubled and the whole value is quoted, so
		/// "BillCode" sends EXECUTE spCommBillGetKeyRows '[BillCode]'. A null column throws before
		/// the try block and is not wrapped.
		/// </summary>
		internal DataTable GetMasterKeyData(string orderByColumn)
		{
            // Variable declaration
			DataTable dbTableCommBill				= null;
			string orderKey						="";

            // Code to initiate the method
			orderKey							="'"+(orderByColumn.Trim()!=""?"["+orderByColumn.Replace("'", "''")+"]":"")+"'";
			
            try
            {
				dbTableCommBill					= dataLibrary.GetDataTable("EXECUTE spCommBillGetKeyRows "+orderKey);
                // Return the result set
				return dbTableCommBill;
			}
			catch (OleDbException err)
			{
                throw new Bralerio.AppServices.Exception.Exception("SQL EXCEPTION occured in " +
                                                "Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.CommissionBill.GetMasterKeyData() " + err.Message, err);
			}
			catch (System.Exception err)
			{
                throw new Bralerio.AppServices.Exception.Exception("SYSTEMs EXCEPTION occured in " +
                                                "Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.CommissionBill.GetMasterKeyData() " + err.Message, err);
			}
		}

		/// <summary>
		/// A null ID converts to 0. The first matching row is returned; if spCommBillGetRow returns
		/// nothing, a new detached row of the same table is returned for the caller to fill.
		/// </summary>
		internal DataRow GetMasterRow(object commBillID)
		{
            // Variable declaration
			DataTable dbTableCommBill				= null;
			DataRow masterRow					= null;
			
            // Code to initiate the method
			try
			{
				dbTableCommBill					= dataLibrary.GetDataTable("EXECUTE spCommBillGetRow " + Convert.ToInt32(commBillID));

				if (dbTableCommBill.Rows.Count>=1)
				{
					masterRow					= dbTableCommBill.Rows[0];
				}
				else
				{
					masterRow					= dbTableCommBill.NewRow();
				}
				return masterRow;
			}
			catch (OleDbException err)
			{
                throw new AppServices.Exception.Exception("SQL EXCEPTION occured in " +
                                                "Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.CommissionBill.GetMasterRow() " + err.Message, err);
            }
			catch (System.Exception err)
			{
                throw new Bralerio.AppServices.Exception.Exception("SYSTEMs EXCEPTION occured in " +
                                                "Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.CommissionBill.GetMasterRow() " + err.Message, err);
			}
		}

		/// <summary>
		/// Returns true after the insert or update procedure has run; failures throw rather than
		/// return false. No transaction is used: the new ID is drawn with a null transaction and
		/// the procedure runs as its own command. The generated ID is not written back into
		/// commBillRow.
		/// </summary>
		internal bool SaveMaster(DataRow commBillRow)
		{
            // Variable declaration
			bool saved							= false;
			int masterID						= 0;
			string strSQLQuery					= " ";

			IDbDataParameter[] paraCommBill	= new IDbDataParameter[20];
			CommonLib comLib			= new CommonLib(dataLibrary);
			
            // Code to initiate the method
			try
			{
                // A DBNull CommBillID marks a new bill: an ID is drawn from UXCommBillMast and
                // spCommBillSave is used. Otherwise the existing ID goes to spCommBillUpdate.
                if (commBillRow["CommBillID"] == System.DBNull.Value)
				{
                    masterID = comLib.GetMasterNewID("UXCommBillMast", "CommBillID", null);
                    strSQLQuery = "spCommBillSave ";
                }
                else
                {
                    masterID = Convert.ToInt32(commBillRow["CommBillID"]);
                    strSQLQuery = "spCommBillUpdate ";
                }

				paraCommBill[0]					= new OleDbParameter("@BillCode", OleDbType.VarChar,12);
				paraCommBill[0].Value				= commBillRow["BillCode"];
				paraCommBill[1]					= new OleDbParameter("@BillDate", OleDbType.Date);
				paraCommBill[1].Value				= commBillRow["BillDate"];
				paraCommBill[2]					= new OleDbParameter("@PaymPeriStarDate", OleDbType.Date);
				paraCommBill[2].Value				= commBillRow["PaymPeriStarDate"];
				paraCommBill[3]					= new OleDbParameter("@PaymPeriEndDate", OleDbType.Date);
				paraCommBill[3].Value				= commBillRow["PaymPeriEndDate"];
				paraCommBill[4]					= new OleDbParameter("@AgenID", OleDbType.Integer);
				paraCommBill[4].Value				= commBillRow["AgenID"];
				paraCommBill[5]					= new OleDbParameter("@FirsYearComm", OleDbType.Double);
				paraCommBill[5].Value				= commBillRow["FirsYearComm"];
				paraCommBill[6]					= new OleDbParameter("@ReneComm", OleDbType.Double);
				paraCommBill[6].Value				= commBillRow["ReneComm"];
				paraCommBill[7]					= new OleDbParameter("@BonuComm", OleDbType.Double);
				paraCommBill[7].Value				= commBillRow["BonuComm"];
				paraCommBill[8]					= new OleDbParameter("@TopUpComm", OleDbType.Double);
				paraCommBill[8].Value				= commBillRow["TopUpComm"];
				paraCommBill[9]					= new OleDbParameter("@Recoveries", OleDbType.Double);
				paraCommBill[9].Value				= commBillRow["Recoveries"];
				paraCommBill[10]					= new OleDbParameter("@ServTax", OleDbType.Double);
				paraCommBill[10].Value				= commBillRow["ServTax"];
				paraCommBill[11]					= new OleDbParameter("@TDS", OleDbType.Double);
				paraCommBill[11].Value				= commBillRow["TDS"];
				paraCommBill[12]					= new OleDbParameter("@OtheDedu", OleDbType.Double);
				paraCommBill[12].Value				= commBillRow["OtheDedu"];
				paraCommBill[13]					= new OleDbParameter("@NettAmou", OleDbType.Double);
				paraCommBill[13].Value				= commBillRow["NettAmou"];
				paraCommBill[14]					= new OleDbParameter("@ModeofPaym", OleDbType.Char,1);
				paraCommBill[14].Value				= commBillRow["ModeofPaym"];
				paraCommBill[15]					= new OleDbParameter("@CheqNumb", OleDbType.VarChar,15);
				paraCommBill[15].Value				= commBillRow["CheqNumb"];
				paraCommBill[16]					= new OleDbParameter("@BankBran", OleDbType.VarChar,50);
				paraCommBill[16].Value				= commBillRow["BankBran"];
				paraCommBill[17]					= new OleDbParameter("@Remarks", OleDbType.VarChar,50);
				paraCommBill[17].Value				= commBillRow["Remarks"];
				paraCommBill[18]					= new OleDbParameter("@userID", OleDbType.SmallInt);
				paraCommBill[18].Value				= commBillRow["ModiBy"];
				paraCommBill[19]					= new OleDbParameter("@CommBillID", OleDbType.Integer);
				// All twenty values are read from the row by column name, so a missing column
				// makes the indexer throw. The bill ID sits last for both procedures, and ModiBy
				// is sent as @userID.
				paraCommBill[19].Value				= masterID;

				dataLibrary.ExecuteNonQuery(
					CommandType.StoredProcedure, strSQLQuery, paraCommBill);

				saved							= true;
			}
			catch (Bralerio.AppServices.Exception.Exception err)
			{
				throw err;
			}
			catch (OleDbException err)
			{
                throw new Bralerio.AppServices.Exception.Exception("SQL EXCEPTION occured in " +
                                                "Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.CommissionBIll.SaveMaster() " + err.Message, err);
            }
			catch (System.Exception err)
			{
                throw new Bralerio.AppServices.Exception.Exception("SYSTEMs EXCEPTION occured in " +
                                                "Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.CommissionBill.SaveMasterDetail() " + err.Message, err);
			}
			finally
			{
				comLib							= null;
				paraCommBill						= null;
			}
			
			return saved;

		}
		
		/// <summary>
		/// Returns false without deleting when UXCommReceived has any row for this bill, and true
		/// after spCommBillDelete runs. Only OleDb and application exceptions are caught here;
		/// others, such as a format error from Convert.ToInt32, leave unwrapped.
		/// </summary>
		internal bool DeleteMaster(object CommBillID)
		{
            // Variable declaration
			bool deleted						= false;
            string strSQLQuery					= "";

            DataTable dtTemp                    = null;
            int recordCount                     = 0;

            // Code to initiate the method
			try
			{
                strSQLQuery                     = "SELECT CommBillID FROM UXCommReceived "
                                                + "WHERE CommBillID = " + Convert.ToInt32(CommBillID);
                dtTemp                          = dataLibrary.GetDataTable(strSQLQuery);

                // Only the number of returned rows is used; any row at all blocks the delete.
                recordCount                     = dtTemp.Rows.Count;

                if (recordCount > 0)
                {
                    deleted                     = false;
                }
                else
                {
                    strSQLQuery                 = "EXECUTE spCommBillDelete " + Convert.ToInt32(CommBillID);

                    // This runs without a transaction, so the check above and this delete are two
                    // separate steps.
                    dataLibrary.ExecuteNonQuery(CommandType.Text, strSQLQuery);

                    deleted                     = true;
                }
			}
			catch (Bralerio.AppServices.Exception.Exception err)
			{
				throw err;
			}
			catch (OleDbException err)
			{
                throw new Bralerio.AppServices.Exception.Exception("SQL EXCEPTION occured in " +
                                                "Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.CommissionBill.DeleteMaster() " + err.Message, err);
			}
			
			return deleted;
		}
	}
}
