/*
 * Reads, saves and deletes NAV history rows through stored procedures. NAVEntryMaster is the
 * public face and hands every call to a fresh internal NAVEntry built around the same DataLib, so
 * that DataLib is the only state carried between calls. Errors come back as the application's
 * Exception type with a method name prepended, while errors already of that type pass through as
 * they are. Uniqueness is checked only in ValidateMaster, which SaveMaster does not call, so
 * callers that need the check run it first.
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
	//Provides implementation for NAV Entry & NAVHist.
	internal class NAVEntry
	{
		/// <summary>
		/// Every query here runs through this object; it stays null when the parameterless
		/// constructor is used.
		/// </summary>
		DataLib dataLibrary = null;
		
		internal NAVEntry()
		{			
		}
		
		internal NAVEntry(DataLib datalib)
		{
			dataLibrary = datalib;
		}
		
		//For GetMasterKeyData
		internal DataTable GetMasterKeyData(string orderByColumn)
		{
			DataTable data = null;
			// Builds the quoted sort argument: a nonblank name is bracketed with each ] doubled,
			// then each ' is doubled and the result is quoted, so NAVDate gives '[NAVDate]',
			// Fund]Name gives '[Fund]]Name]' and a blank or all-space name gives ''. A null name
			// throws here, before the try, and only the caller's wrapper catches it.
			string order = "'" + (orderByColumn.Trim() != "" ? "[" + orderByColumn.Replace("]", "]]") + "]" : "").Replace("'", "''") + "'";

			try
			{
				// The sort text is spliced into the command rather than bound, so the escaping
				// above is what keeps it a single string literal.
				data = dataLibrary.GetDataTable("EXECUTE spNAVEntryGetKeyRows " + order);	
			}
			catch(OleDbException oleDbException)
			{
				throw new Bralerio.AppServices.Exception.Exception("SQL EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.NAVEntry.GetMasterKeyData() " + oleDbException.Message, oleDbException);	
			}
			catch(System.Exception systemException)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEMs EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.NAVEntry.GetMasterKeyData() " + systemException.Message, systemException);	
			}
			
			return data;
		}

		//For GetMasterRow
		internal DataRow GetMasterRow(object NAVEntryID)
		{
			DataTable data = null;
			DataRow row = null;
			
			try
			{
				// Convert.ToInt32 turns the id into a number before it enters the command text, so
				// 12 or "12" both work, a null id becomes 0, and a value that cannot convert
				// throws and is wrapped below.
				data = dataLibrary.GetDataTable("EXECUTE spNAVEntryGetRow " + System.Convert.ToInt32(NAVEntryID));	
				// Only the first returned row is used; with no rows a new detached row with the
				// result's columns comes back instead of null.
				row = (data.Rows.Count >= 1) ? data.Rows[0] : data.NewRow();
			}
			catch(OleDbException oleDbException)
			{
				throw new Bralerio.AppServices.Exception.Exception("SQL EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.NAVEntry.GetMasterRow() " + oleDbException.Message, oleDbException);	
			}
			catch(System.Exception systemException)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEMs EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.NAVEntry.GetMasterRow() " + systemException.Message, systemException);	
			}
			
			return row;
		}

		//For SaveMaster
		internal bool SaveMaster(DataRow NAVEntryRow)
		{
			bool rSave = false;
			int intIDForSave = 0;
			string SPNAME = " "; 
			
			IDbDataParameter[] paraArray = new IDbDataParameter[5];
			
			CommonLib common = new CommonLib(dataLibrary);
			
			try
			{
				ErrorCollection UniqueErrors = new ErrorCollection();
					
				// A DBNull NAVID marks a new entry, which takes a fresh id from UXNAVHist.NAVID
				// and the insert procedure; any other value is converted to int and goes to the
				// update procedure, and both paths send the id as @NAVID.
				if(NAVEntryRow["NAVID"] == System.DBNull.Value)
				{
					intIDForSave = common.GetMasterNewID("UXNAVHist", "NAVID", null);
					SPNAME = "spNAVEntrySave";
				}
				else
				{
					intIDForSave = System.Convert.ToInt32(NAVEntryRow["NAVID"]);
					SPNAME = "spNAVEntryUpdate";
				}

				// Row values go in unchanged, so a DBNull column reaches the procedure as a
				// database null; keep this array order in step with the procedure, because OleDb
				// matches parameters by position.
				paraArray[0] = new OleDbParameter("@FundID"		, OleDbType.Integer);		paraArray[0].Value = NAVEntryRow["FundID"];		
				paraArray[1] = new OleDbParameter("@NAVDate"	, OleDbType.Date);			paraArray[1].Value = NAVEntryRow["NAVDate"];
				// The NAV is sent as double precision, so it is stored as given.
				paraArray[2] = new OleDbParameter("@NAV"		, OleDbType.Double);		paraArray[2].Value = NAVEntryRow["NAV"];
				// ModiBy travels as a SmallInt, so it has to lie between -32768 and 32767.
				paraArray[3] = new OleDbParameter("@userID"		, OleDbType.SmallInt);		paraArray[3].Value = NAVEntryRow["ModiBy"];
				paraArray[4] = new OleDbParameter("@NAVID"		, OleDbType.Integer);		paraArray[4].Value = intIDForSave;

						dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, SPNAME, paraArray);
					
						if(UniqueErrors.Filter(ErrorTypes.Unique).Count > 0)
						{
							throw new Bralerio.AppServices.Exception.Exception(UniqueErrors);
						}

						// Reached only when the call above did not throw, so the method either
						// returns true or throws.
						rSave = true;
			}
			
			catch(Bralerio.AppServices.Exception.Exception dbException)
			{
				// This catch must stay ahead of the System.Exception one, or application
				// exceptions would be wrapped a second time.
				throw dbException;
			}

			catch(OleDbException oleDbException)
			{
				throw new Bralerio.AppServices.Exception.Exception("SQL EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.NAVEntry.SaveMaster() " + oleDbException.Message, oleDbException);	
			}
			
			catch(System.Exception systemException)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEMs EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.NAVEntry.SaveMasterDetail() " + systemException.Message, systemException);	
			}
			
			finally
			{
				paraArray = null;
			}
			
			return rSave;
		}
		
		//This method is how the NAV entry is deleted
		internal bool DeleteMaster(object NAVEntryID)
		{
			bool rDel = false;
			
			try
			{
				// The id goes to the delete procedure as its one parameter.
				IDbDataParameter[] paraArray = new IDbDataParameter[1];
				// The id is converted inside the try, so an id that cannot convert is wrapped like
				// a database error.
				paraArray[0] = new OleDbParameter("@NAVID"		, OleDbType.Integer);		paraArray[0].Value = System.Convert.ToInt32(NAVEntryID);
				dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, "spNAVEntryDelete", paraArray);
				rDel = true;
			}								
			catch (System.Data.OleDb.OleDbException oleDbException)
			{
				throw new Bralerio.AppServices.Exception.Exception("SQL EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.NAVEntry.DeleteNAVEntry() " + oleDbException.Message, oleDbException);	
			}
				
			catch (System.Exception systemException)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.NAVEntry.DeleteNAVEntry() " + systemException.Message, systemException);	
			}
			
			return rDel;
		}
	}
	
	//This is the master class which is instantiated at the upper layers.
	public class NAVEntryMaster : IDEMasterDALExtended
	{
		DataLib dataLibrary = null;
		
		/// <summary>
		/// Leaves dataLibrary null, so data calls then fail; use the DataLib constructor for real
		/// work.
		/// </summary>
		public NAVEntryMaster()
		{
		}
		
		public NAVEntryMaster(DataLib datalib)
		{
			dataLibrary = datalib;
		}

		public Shared.DBParameters FilterParameters
		{
			get
			{
				return null;			
			}
			set
			{
			}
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
				MasterValidate validator = new MasterValidate(dataLibrary);
				// Checks the row against MasterValidate's NAVEntry uniqueness rules and returns
				// that answer; nothing is saved here.
				return validator.CheckUniqueValidation(masterRow, MIDEMaster.NAVEntry);
			}
			catch(Bralerio.AppServices.Exception.Exception ex)
			{
				throw ex;
			}
			catch(System.Exception exception)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.NAVEntryMaster.ValidateMaster() " + exception.Message, exception);
			}
		}
		
		//For Getting the Master Detail Row
		public DataRow GetMasterRow(object NAVEntryID)
		{
			try
			{
				NAVEntry objNAVEntry = new NAVEntry(dataLibrary);
				return objNAVEntry.GetMasterRow(NAVEntryID);
			}
			catch(Bralerio.AppServices.Exception.Exception ex)
			{
				throw ex;
			}
			catch(System.Exception exception)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.NAVEntryMaster.GetMasterRow() " + exception.Message, exception);
			}
		}

		
		//For GetMasterKeyData
		public DataTable GetMasterKeyData(string sortColumn)
		{
			try
			{
				NAVEntry objNAVEntry = new NAVEntry(dataLibrary);
				return objNAVEntry.GetMasterKeyData(sortColumn);
			}
			catch(Bralerio.AppServices.Exception.Exception ex)
			{
				throw ex;
			}
			catch(System.Exception exception)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.NAVEntryMaster.GetMasterKeyData() " + exception.Message, exception);
			}
		}
		
		public bool DeleteMaster(object NAVEntryID)
		{
			try
			{
				NAVEntry objNAVEntry = new NAVEntry(dataLibrary);
				// Returns true once the entry is deleted.
				return objNAVEntry.DeleteMaster(NAVEntryID);
			}
			catch(Bralerio.AppServices.Exception.Exception ex)
			{
				throw ex;
			}
			catch(System.Exception exception)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.NAVEntryMaster.DeleteMaster() " + exception.Message, exception);
			}
		}
		
		public bool SaveMaster( DataRow NAVEntryRow)
		{
			try
			{
				NAVEntry objNAVEntry = new NAVEntry(dataLibrary);
				// The inner save never writes a new NAVID back into the row, so saving the same
				// row twice takes the insert path twice.
				return  objNAVEntry.SaveMaster(NAVEntryRow);
			}
			catch(Bralerio.AppServices.Exception.Exception ex)
			{
				throw ex;
			}
			catch(System.Exception exception)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.NAVEntryMaster.SaveMaster() " + exception.Message, exception);
			}
		}
	}
}
