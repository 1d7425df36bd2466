/*
 * Reads, saves and deletes ULIP fund rows through stored procedures. ULIPFundMaster hands each
 * call to a fresh internal ULIPFund built around the same DataLib. Saving a new fund also adds a
 * row to SXNAVDataImpoRule that pairs the new FundID with the insurer's short name taken from
 * UXInsuMast; an update leaves that table alone. Errors come back as the application's Exception
 * type, and exceptions already of that type pass through as they are.
 */
using System;
using System.Data;
using System.Data.OleDb;

using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MI;

using Bralerio.AppServices.DataAccess.IDAL.VMGold;
using Bralerio.AppServices.Exception;

namespace Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI
{	
	//Provides implementation for ulipFund table.
	internal class ULIPFund
	{
		DataLib dataLibrary = null;
		
		/// <summary>
		/// Leaves dataLibrary null, so any query made through this instance fails; the DataLib
		/// constructor is the usable one.
		/// </summary>
		public ULIPFund()
		{
		}

		internal ULIPFund(DataLib datalib)
		{
			dataLibrary = datalib;
		}
		
		//For GetMasterKeyData
		internal DataTable GetMasterKeyData(string orderByColumn)
		{
			DataTable data = null;
			// Nonblank names are bracketed with ] doubled, then ' is doubled and the result
			// quoted: FundName gives '[FundName]', and a blank or all-space name gives ''. A null
			// name throws before the try.
			string order = "'" + (orderByColumn.Trim() != "" ? "[" + orderByColumn.Replace("]", "]]") + "]" : "").Replace("'", "''") + "'";

			try
			{
				// The escaped sort text is joined into the command, so the quoting above is what
				// keeps it one literal.
				data = dataLibrary.GetDataTable("EXEC spUlipFundGetKeyRow " + order);	
			}
			catch(OleDbException oleDbException)
			{
				throw new Bralerio.AppServices.Exception.Exception("OleDb EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.ULIPFund.GetMasterKeyData() " + oleDbException.Message, oleDbException);	
			}
			catch(System.Exception systemException)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEMs EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.ULIPFund.GetMasterKeyData() " + systemException.Message, systemException);	
			}
			
			return data;
		}

		//For GetMasterRow
		internal DataRow GetMasterRow(object fundID)
		{
			DataTable data = null;
			DataRow row = null;
			
			try
			{
				// The id is made an int before it enters the text, so 5 or "5" both run
				// spUlipFundGetRow 5, and null runs it with 0.
				data = dataLibrary.GetDataTable("EXEC spUlipFundGetRow " + System.Convert.ToInt32(fundID));	
				// Only the first row is used; when the fund is not found, an empty detached row
				// with the same columns is returned.
				row = (data.Rows.Count >= 1) ? data.Rows[0] : data.NewRow();
			}
			catch(OleDbException oleDbException)
			{
				throw new Bralerio.AppServices.Exception.Exception("Oledb EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.Insurer.GetMasterRow() " + oleDbException.Message, oleDbException);	
			}
			catch(System.Exception systemException)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEMs EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.Insurer.GetMasterRow() " + systemException.Message, systemException);	
			}
			
			return row;
		}

		//For SaveMaster
		internal bool SaveMaster(DataRow fundRow)
		{
			bool rSave = false;
			int intIDForSave = 0;
			string SPNAME = ""; 
			IDbDataParameter[] paraArray = new IDbDataParameter[7];
			CommonLib common = new CommonLib(dataLibrary);
			
			try
			{
				// DBNull FundID means a new fund with an id drawn from UXFundMast.FundID and the
				// insert procedure; otherwise the current id is used with the update procedure.
				if(fundRow["FundID"] == System.DBNull.Value)
				{
					intIDForSave = common.GetMasterNewID("UXFundMast", "FundID", null);
					SPNAME = "spUlipFundSave ";
				}
				else
				{
					intIDForSave = System.Convert.ToInt32(fundRow["FundID"]);
					SPNAME = "spUlipFundUpdate ";
				}
							
				// Names are declared at 60 and 20 characters and the category at one; InceDate
				// goes as a DBDate, which carries a date without a time. OleDb matches parameters
				// by position, so this order has to follow the procedure.
				paraArray[0] = new OleDbParameter("@InsurerID"		, OleDbType.Integer);			paraArray[0].Value = fundRow["InsuID"];		
				paraArray[1] = new OleDbParameter("@FundName"		, OleDbType.VarChar, 60);		paraArray[1].Value = fundRow["FundName"];
				paraArray[2] = new OleDbParameter("@FundShortName"	, OleDbType.VarChar, 20);		paraArray[2].Value = fundRow["FundShorName"];
				paraArray[3] = new OleDbParameter("@FundCate"		, OleDbType.VarChar, 1);		paraArray[3].Value = fundRow["FundCate"];	
				paraArray[4] = new OleDbParameter("@InceDate"		, OleDbType.DBDate);			paraArray[4].Value = fundRow["InceDate"];
				paraArray[5] = new OleDbParameter("@VMProFundId"	, OleDbType.Integer);			paraArray[5].Value = fundRow["VMProFundId"];				
				paraArray[6] = new OleDbParameter("@FundID"			, OleDbType.Integer);			paraArray[6].Value = intIDForSave;
								
					dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, SPNAME, paraArray);
					
					// FundID is still DBNull here, because nothing writes the new id back into the
					// row, so this repeats the insert choice made above. For a new fund it then
					// runs an INSERT ... SELECT that copies InsuShorName into Url for the new
					// FundID; if no UXInsuMast row has that InsuID, no mapping row is added.
					if(fundRow["FundID"] == System.DBNull.Value)
					{
						// Inserting into SXNAVDataImpoRule table(to maintain FundID and InsuShrtName as a map)
						dataLibrary.ExecuteNonQuery(CommandType.Text,"INSERT INTO SXNAVDataImpoRule (FundID, Url) SELECT " + intIDForSave + ", InsuShorName FROM UXInsuMast WHERE InsuID = " + System.Convert.ToInt32(fundRow["InsuID"]));
					}
					// Set only after both statements succeed, so the method returns true or
					// throws.
					rSave = true;
			}

			catch(Bralerio.AppServices.Exception.Exception dbException)
			{
				// Comes before the OleDb and System catches so these exceptions are not wrapped
				// again.
				throw dbException;
			}
			catch(System.Data.OleDb.OleDbException oleDbException)
			{
				throw new Bralerio.AppServices.Exception.Exception("Oledb EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.ULIPFund.SaveMasterDetail() " + oleDbException.Message, oleDbException);	
			}
			catch(System.Exception systemException)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.ULIPFund.SaveMaster() " + systemException.Message, systemException);
			}
			finally
			{
				paraArray = null;
				common = null;
			}
			return rSave;
		}
		
		//This method is how the fund is deleted
		internal bool DeleteMaster(object fundID)
		{
			bool rDel = false;
			
			try
			{
				// Converting to int first means the text command carries only a number, for
				// example EXECUTE spUlipFundDelete 4.
				string spName = "EXECUTE spUlipFundDelete " + System.Convert.ToInt32(fundID);								
				dataLibrary.ExecuteNonQuery(CommandType.Text, spName);
				
				rDel = true;
			}
								
			catch (System.Data.OleDb.OleDbException oleDbException)
			{
				throw new Bralerio.AppServices.Exception.Exception("SQL EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.ULIPFund.DeleteFund() " + oleDbException.Message, oleDbException);	
			}
				
			catch (System.Exception systemException)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.ULIPFund.DeleteFund() " + systemException.Message, systemException);	
			}
			
			return rDel;
		}
	}
	
	//This is the master class which is instantiated at the upper layers.
	public class ULIPFundMaster : IDEMasterDALExtended
	{
		DataLib dataLibrary = null;
		
		public ULIPFundMaster()
		{
		}
		
		public ULIPFundMaster(DataLib datalib)
		{
			dataLibrary = datalib;
		}
		public DataSet GetLookUpViewData(Shared.DBParameters parameters)
		{
			return (null);
		}

		//Master Validate calls
		public bool ValidateMaster(DataRow masterRow)
		{
			try
			{
				MasterValidate objVal = new MasterValidate(dataLibrary);
				// Checks the row with the ULIPFund uniqueness rules of MasterValidate; SaveMaster
				// does not call this itself, so run it before saving.
				return objVal.CheckUniqueValidation(masterRow, MIDEMaster.ULIPFund);
			}
			catch(Bralerio.AppServices.Exception.Exception ex)
			{
				throw ex;
			}
			catch(System.Exception exception)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.ULIPFundMaster.ValidateMaster() " + exception.Message, exception);
			}
		}
		
		//For Getting the Master Detail Row
		public DataRow GetMasterRow(object fundID)
		{
			try
			{
				ULIPFund objMasterDetail = new ULIPFund(dataLibrary);
				return objMasterDetail.GetMasterRow(fundID);
			}
			catch(Bralerio.AppServices.Exception.Exception ex)
			{
				throw ex;
			}
			catch(System.Exception exception)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.ULIPFundMaster.GetMasterRow() " + exception.Message, exception);
			}
		}
		
		//For DeleteMaster
		public bool DeleteMaster(object fundID)
		{
			try
			{
				ULIPFund objMasterDetail = new ULIPFund(dataLibrary);
				return objMasterDetail.DeleteMaster(fundID);
			}
			catch(Bralerio.AppServices.Exception.Exception ex)
			{
				throw ex;
			}
			catch(System.Exception exception)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.ULIPFundMaster.DeleteMaster() " + exception.Message, exception);
			}
		}
		
		//For SaveMaster
		public bool SaveMaster(DataRow ulipFundRow)
		{
			try
			{
				ULIPFund objMasterDetail = new ULIPFund(dataLibrary);
				// A new fund's id is not written back to the row, so saving the same row again
				// takes the insert path and adds another mapping row.
				return objMasterDetail.SaveMaster(ulipFundRow);
			}
			catch(Bralerio.AppServices.Exception.Exception ex)
			{
				throw ex;
			}
			catch(System.Exception exception)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.ULIPFundMaster.SaveMaster() " + exception.Message, exception);
			}
		}
		
		//For GetMasterKeyData
		public DataTable GetMasterKeyData(string sortColumn)
		{
			try
			{
				ULIPFund objMasterDetail = new ULIPFund(dataLibrary);
				// The sort column is passed through unchanged; the escaping happens in
				// ULIPFund.GetMasterKeyData.
				return objMasterDetail.GetMasterKeyData(sortColumn);
			}
			catch(Bralerio.AppServices.Exception.Exception ex)
			{
				throw ex;
			}
			catch(System.Exception exception)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.ULIPFundMaster.GetMasterKeyData() " + exception.Message, exception);
			}
		}
	}
}
