/*
 * Reads, saves and deletes Rider rows through stored procedures. RiderMaster passes each call to a
 * fresh internal Rider that shares only the DataLib given to the constructor. Reads splice a
 * converted id or escaped sort text into the command text, the save binds row values as
 * parameters, and delete builds a text command from the converted id. Failures surface as the
 * application's Exception type, and errors already of that type pass through as they are.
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
	//Provides implementation for the Rider table.
	internal class Rider
	{
		/// <summary>
		/// Used by every query; it stays null when the parameterless constructor is used.
		/// </summary>
		DataLib dataLibrary = null;
		
		internal Rider()
		{			
		}
		
		internal Rider(DataLib datalib)
		{
			dataLibrary = datalib;
		}
		
		//For GetMasterKeyData
		internal DataTable GetMasterKeyData(string orderByColumn)
		{
			DataTable data = null;
			// A nonblank name is bracketed with each ] doubled, then each ' is doubled and the
			// whole is quoted, so RideName gives '[RideName]' and a blank name gives ''; a null
			// name throws here, outside the try.
			string order = "'" + (orderByColumn.Trim() != "" ? "[" + orderByColumn.Replace("]", "]]") + "]" : "").Replace("'", "''") + "'";

			try
			{
				data = dataLibrary.GetDataTable("EXECUTE spRiderGetKeyRows " + order);	
			}
			catch(OleDbException oleDbException)
			{
				throw new Bralerio.AppServices.Exception.Exception("SQL EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.Rider.GetMasterKeyData() " + oleDbException.Message, oleDbException);	
			}
			catch(System.Exception systemException)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEMs EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.Rider.GetMasterKeyData() " + systemException.Message, systemException);	
			}
			
			return data;
		}

		//For GetMasterRow
		internal DataRow GetMasterRow(object RiderID)
		{
			DataTable data = null;
			DataRow row = null;
			
			try
			{
				// The id is turned into an int before it is joined to the command text; a null id
				// becomes 0 and one that cannot convert throws and is wrapped below.
				data = dataLibrary.GetDataTable("EXECUTE spRiderGetRow " + System.Convert.ToInt32(RiderID));	
				// With no matching row, a blank detached row carrying the result's columns is
				// returned instead of null.
				row = (data.Rows.Count >= 1) ? data.Rows[0] : data.NewRow();
			}
			catch(OleDbException oleDbException)
			{
				throw new Bralerio.AppServices.Exception.Exception("SQL EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.Rider.GetMasterRow() " + oleDbException.Message, oleDbException);	
			}
			catch(System.Exception systemException)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEMs EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.Rider.GetMasterRow() " + systemException.Message, systemException);	
			}
			
			return row;
		}

		//For SaveMaster
		internal bool SaveMaster(DataRow RiderRow)
		{
			bool rSave = false;
			int intIDForSave = 0;
			string SPNAME = " "; 
			
			IDbDataParameter[] paraArray = new IDbDataParameter[7];
			
			CommonLib common = new CommonLib(dataLibrary);
			
			try
			{
				// A DBNull RideID means a new rider: a fresh id comes from UXRideMast.RideID and
				// the insert procedure is chosen, otherwise the existing id goes to the update
				// procedure, always as @RiderID.
				if(RiderRow["RideID"] == System.DBNull.Value)
				{
					intIDForSave = common.GetMasterNewID("UXRideMast", "RideID", null);
					SPNAME = "spRiderSave ";
				}
				else
				{
					intIDForSave = System.Convert.ToInt32(RiderRow["RideID"]);
					SPNAME = "spRiderUpdate ";
				}
				// Row column names differ from parameter names, for example RideShorName feeds
				// @RiderShortName; names are declared at 50 and 15 characters, and the array order
				// has to follow the procedure's parameters because OleDb matches them by position.
				paraArray[0] = new OleDbParameter("@InsurerID"		, OleDbType.Integer);		paraArray[0].Value = RiderRow["InsuID"];		
				paraArray[1] = new OleDbParameter("@RiderName"		, OleDbType.VarChar, 50);	paraArray[1].Value = RiderRow["RideName"];
				paraArray[2] = new OleDbParameter("@RiderShortName"	, OleDbType.VarChar, 15);	paraArray[2].Value = RiderRow["RideShorName"];
				// No size is given for the details text, so the parameter size is taken from the
				// value.
				paraArray[3] = new OleDbParameter("@RiderDetails"	, OleDbType.VarChar);		paraArray[3].Value = RiderRow["RideDeta"];				
				paraArray[4] = new OleDbParameter("@VMProRideId"	, OleDbType.Integer);		paraArray[4].Value = RiderRow["VMProRideId"];
				paraArray[5] = new OleDbParameter("@userID"			, OleDbType.Integer);		paraArray[5].Value = RiderRow["ModiBy"];				
				paraArray[6] = new OleDbParameter("@RiderID"		, OleDbType.Integer);		paraArray[6].Value = intIDForSave;

						dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, SPNAME, paraArray);
					
						// Set only after the procedure call succeeds, so the method returns true
						// or throws.
						rSave = true;
			}
			
			catch(Bralerio.AppServices.Exception.Exception dbException)
			{
				// Placed before the broader catches so application exceptions leave without a
				// second wrapper.
				throw dbException;
			}

			catch(System.Data.OleDb.OleDbException oleDbException)
			{
				throw new Bralerio.AppServices.Exception.Exception("SQL EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.Rider.SaveMaster() " + oleDbException.Message, oleDbException);	
			}
			
			catch(System.Exception systemException)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEMs EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.Rider.SaveMasterDetail() " + systemException.Message, systemException);	
			}
			
			finally
			{
				paraArray = null;
				common = null;
			}
			
			return rSave;
		}
		
		//This method is how the Rider is deleted
		internal bool DeleteMaster(object RiderID)
		{
			bool rDel = false;
			
			try
			{
				// Because the id is converted to int first, the command text holds only a number,
				// for example EXECUTE spRiderDelete 7; a null id gives 0.
				string spName = "EXECUTE spRiderDelete " + System.Convert.ToInt32(RiderID);
				
				// A plain text command is used here, with no parameter array.
				dataLibrary.ExecuteNonQuery(CommandType.Text, spName);
																
				rDel = true;
			}
								
			catch (System.Data.OleDb.OleDbException oleDbException)
			{
				throw new Bralerio.AppServices.Exception.Exception("SQL EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.Catagory.DeleteCatagory() " + oleDbException.Message, oleDbException);	
			}
				
			catch (System.Exception systemException)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.Catagory.DeleteCatagory() " + systemException.Message, systemException);	
			}
			
			return rDel;
		}
	}
	
	//This is the master class which is instantiated at the upper layers.
	public class RiderMaster : IDEMasterDALExtended
	{
		DataLib dataLibrary = null;
		
		public RiderMaster()
		{
		}
		
		/// <summary>
		/// Stores the DataLib that every Rider created by this class will use.
		/// </summary>
		public RiderMaster(DataLib datalib)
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
				// Uniqueness is checked with the Rider rules of MasterValidate, and SaveMaster
				// does not run this check itself.
				return validator.CheckUniqueValidation(masterRow, MIDEMaster.Rider);
			}
			catch(Bralerio.AppServices.Exception.Exception ex)
			{
				throw ex;
			}
			catch(System.Exception exception)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.BonusMaster.ValidateMaster() " + exception.Message, exception);
			}
		}
		
		//For Getting the Master Detail Row
		public DataRow GetMasterRow(object RiderID)
		{
			try
			{
				Rider objRider = new Rider(dataLibrary);
				return objRider.GetMasterRow(RiderID);
			}
			catch(Bralerio.AppServices.Exception.Exception ex)
			{
				throw ex;
			}
			catch(System.Exception exception)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.RiderMaster.GetMasterRow() " + exception.Message, exception);
			}
		}

		
		//For GetMasterKeyData
		public DataTable GetMasterKeyData(string sortColumn)
		{
			try
			{
				Rider objRider = new Rider(dataLibrary);
				return objRider.GetMasterKeyData(sortColumn);
			}
			catch(Bralerio.AppServices.Exception.Exception ex)
			{
				throw ex;
			}
			catch(System.Exception exception)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.RiderMaster.GetMasterKeyData() " + exception.Message, exception);
			}
		}
		
		public bool DeleteMaster(object RiderID)
		{
			try
			{
				Rider objRider = new Rider(dataLibrary);
				return objRider.DeleteMaster(RiderID);
			}
			catch(Bralerio.AppServices.Exception.Exception ex)
			{
				throw ex;
			}
			catch(System.Exception exception)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.RiderMaster.DeleteMaster() " + exception.Message, exception);
			}
		}
		
		public bool SaveMaster( DataRow RiderRow)
		{
			try
			{
				Rider objRider = new Rider(dataLibrary);
				// The inner save does not copy a new RideID back into the row, so a second save of
				// the same row inserts again.
				return  objRider.SaveMaster(RiderRow);
			}
			catch(Bralerio.AppServices.Exception.Exception ex)
			{
				throw ex;
			}
			catch(System.Exception exception)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.RiderMaster.SaveMaster() " + exception.Message, exception);
			}
		}
	}
}
