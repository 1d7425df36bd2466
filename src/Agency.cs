/*
 * Reads, saves and deletes agency master records through a shared DataLib, using stored procedures
 * for the agency rows and plain SQL for the checks around them. A save writes the agency's address
 * through SaveAddress and then the agency itself, both on one transaction, so the address ID can
 * be passed as the agency's AddrID. Marking an agency as default then clears the flag on the other
 * agencies of the same insurer. A delete is refused while policies reference the agency, and
 * otherwise removes the address and then the agency in one transaction. OleDb failures are
 * rethrown wrapped in the application's own Exception type.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Bralerio.AppServices.Exception;
using Bralerio.Shared.DataAccess;

namespace Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI
{
	/// <summary>
	/// Summary description for Agency.
	/// </summary>
	internal class Agency
	{
		#region Member Variables

		/// <summary>
		/// Supplied by the caller and used for every query and command below; the parameterless
		/// constructor leaves it null.
		/// </summary>
		DataLib dataLibrary				= null;
		#endregion
		
		
		#region Constructor
		/// <summary>
		/// With this constructor dataLibrary stays null, so each method fails as soon as it touches
		/// the data library.
		/// </summary>
		internal Agency()
		{
		}

		internal Agency(DataLib datalib)
		{
			dataLibrary	= datalib;
		}
		#endregion

		/// <summary>
		/// Passes the chosen sort column to spAgencyGetKeyRows as one quoted string argument: the
		/// name is bracketed, any single quote in it is doubled, and the result is wrapped in
		/// single quotes. orderKey is built before the try block, so a null orderByColumn throws a
		/// NullReferenceException that is not wrapped.
		/// </summary>
		internal DataTable GetMasterKeyData(string orderByColumn)
		{
            // Variable declaration
			DataTable dbTableAgency				= null;
			string orderKey						="";

            // Code to initiate the method
			orderKey							="'"+(orderByColumn.Trim()!=""?"["+orderByColumn.Replace("'", "''")+"]":"")+"'";
			
            try
            {
				// For example, "AgenName" sends EXECUTE spAgencyGetKeyRows '[AgenName]', and O'X
				// becomes '[O''X]'. Trim is used only for the blank test, so " AgenName " is sent
				// as '[ AgenName ]'.
				dbTableAgency					= dataLibrary.GetDataTable("EXECUTE spAgencyGetKeyRows "+orderKey);
                // Return the result set
				return dbTableAgency;
			}
			catch (OleDbException err)
			{
                throw new Bralerio.AppServices.Exception.Exception("SQL EXCEPTION occured in " +
                                                "Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.Agency.GetMasterKeyData() " + err.Message, err);
			}
			catch (System.Exception err)
			{
                throw new Bralerio.AppServices.Exception.Exception("SYSTEMs EXCEPTION occured in " +
                                                "Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.Agency.GetMasterKeyData() " + err.Message, err);
			}
		}

		/// <summary>
		/// The ID goes through Convert.ToInt32, so a null ID becomes 0, while a non-numeric value
		/// throws a format error that is wrapped like any other failure.
		/// </summary>
		internal DataRow GetMasterRow(object AgencyID)
		{
            // Variable declaration
			DataTable dbTableAgency				= null;
			DataRow masterRow					= null;
			
            // Code to initiate the method
			try
			{
				dbTableAgency					= dataLibrary.GetDataTable("EXECUTE spAgencyGetRow " + Convert.ToInt32(AgencyID));

				// Only the first row is used. When nothing matches, a new detached row from the
				// same result table is returned, which gives the caller the procedure's column
				// layout to fill in for a new agency.
				if (dbTableAgency.Rows.Count>=1)
				{
					masterRow					= dbTableAgency.Rows[0];
				}
				else
				{
					masterRow					= dbTableAgency.NewRow();
				}
				return masterRow;
			}
			catch (OleDbException err)
			{
                throw new Bralerio.AppServices.Exception.Exception("SQL EXCEPTION occured in " +
                                                "Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.Agency.GetMasterRow() " + err.Message, err);
            }
			catch (System.Exception err)
			{
                throw new Bralerio.AppServices.Exception.Exception("SYSTEMs EXCEPTION occured in " +
                                                "Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.Agency.GetMasterRow() " + err.Message, err);
			}
		}

		/// <summary>
		/// Inserts or updates an agency together with its address and returns true once committed;
		/// on failure it rolls back and throws rather than returning false. The row must carry the
		/// agency columns and also the address columns read by SaveAddress, since a missing column
		/// makes the DataRow indexer throw. The IDs generated for a new agency or address are not
		/// written back into AgencyRow.
		/// </summary>
		internal bool SaveMaster(DataRow AgencyRow)
		{
            // Variable declaration
			bool saved							= false;
			int masterID						= 0;
			int addressID						= 0;
			string strSQLQuery					= " ";

			IDbDataParameter[] paraAgency	= new IDbDataParameter[15];
			CommonLib comLib			= new CommonLib(dataLibrary);
			IDbTransaction trans				= null;
			IDbConnection conn					= null;
			
            // Code to initiate the method
			try
			{
				conn						= dataLibrary.GetConnection();
                trans					= conn.BeginTransaction();

                // The address is written first, on the same transaction, because the agency
                // procedures take its ID as @AddrID, and a failed agency save then also undoes the
                // address.
                addressID               = SaveAddress(AgencyRow,trans);

                // A DBNull AgenID marks a new agency: an ID is drawn from UXAgenMast inside the
                // transaction and spAgencySave is used. Otherwise the existing ID is kept and
                // spAgencyUpdate is called.
                if (AgencyRow["AgenID"] == System.DBNull.Value)
                {
                    masterID = comLib.GetMasterNewID("UXAgenMast", "AgenID", trans);
                    strSQLQuery = "spAgencySave ";
                }
                else
                {
                    masterID = Convert.ToInt32(AgencyRow["AgenID"]);
                    strSQLQuery = "spAgencyUpdate ";
                }

                // Set the parameters
				paraAgency[0]					= new OleDbParameter("@InsuID", OleDbType.Integer);
				paraAgency[0].Value				= AgencyRow["InsuID"];
				paraAgency[1]					= new OleDbParameter("@AgenInit", OleDbType.Char,3);
				paraAgency[1].Value				= AgencyRow["AgenInit"];
				paraAgency[2]					= new OleDbParameter("@AgenCode", OleDbType.VarChar ,10);
				paraAgency[2].Value				= AgencyRow["AgenCode"];
				paraAgency[3]					= new OleDbParameter("@BranID", OleDbType.Integer);
				paraAgency[3].Value				= AgencyRow["BranID"];
				paraAgency[4]					= new OleDbParameter("@AgenName", OleDbType.VarChar,25);
				paraAgency[4].Value				= AgencyRow["AgenName"];
				paraAgency[5]					= new OleDbParameter("@AgenShorName", OleDbType.VarChar,15);
				paraAgency[5].Value				= AgencyRow["AgenShorName"];
				paraAgency[6]					= new OleDbParameter("@AddrID", OleDbType.Integer);
                paraAgency[6].Value             = addressID;
				paraAgency[7]					= new OleDbParameter("@LiceNumb", OleDbType.VarChar,15);
				paraAgency[7].Value				= AgencyRow["LiceNumb"];
				paraAgency[8]					= new OleDbParameter("@AgenSinc", OleDbType.Date);
				paraAgency[8].Value				= AgencyRow["AgenSinc"];
				paraAgency[9]					= new OleDbParameter("@LiceReneDate", OleDbType.Date);
				paraAgency[9].Value				= AgencyRow["LiceReneDate"];
				paraAgency[10]					= new OleDbParameter("@IsDefault", OleDbType.Boolean);
				paraAgency[10].Value				= AgencyRow["IsDefault"];
				paraAgency[11]					= new OleDbParameter("@LogiName", OleDbType.VarChar,25);
				paraAgency[11].Value				= AgencyRow["LogiName"];
				paraAgency[12]					= new OleDbParameter("@Password", OleDbType.VarChar,25);
				paraAgency[12].Value				= AgencyRow["Pwd"];
				paraAgency[13]					= new OleDbParameter("@userID", OleDbType.SmallInt);
				paraAgency[13].Value				= AgencyRow["ModiBy"];
				paraAgency[14]					= new OleDbParameter("@AgencyID", OleDbType.Integer);
				// The same fifteen-entry array serves both procedures, with the agency ID last;
				// the row's Pwd column goes out as @Password and ModiBy as @userID.
				paraAgency[14].Value				= masterID;
				
				dataLibrary.ExecuteNonQuery(trans,
					CommandType.StoredProcedure, strSQLQuery, paraAgency);
				
				// Convert.ToBoolean throws on a DBNull IsDefault. That lands in the generic catch,
				// which rolls back the agency and address already written.
				if(Convert.ToBoolean( AgencyRow["IsDefault"]) == true)
				{
					IDbDataParameter[] paraDefault	= new IDbDataParameter[2];
					paraDefault[0]					= new OleDbParameter("@InsuID", OleDbType.Integer);
					paraDefault[0].Value			= AgencyRow["InsuID"];
					paraDefault[1]					= new OleDbParameter("@AgenID", OleDbType.Integer);
					paraDefault[1].Value			= masterID;
					// Clears IsDefault on every other agency with the same InsuID, so once
					// committed this agency is the only default for its insurer. The two values
					// bind in order to the two ? markers: InsuID first, then AgenID.
					dataLibrary.ExecuteNonQuery(trans,CommandType.Text, "Update UXAgenMast Set IsDefault = false Where InsuID = ? and AgenID <> ?", paraDefault);
				}


				trans.Commit();
				saved							= true;
			}
			catch (Bralerio.AppServices.Exception.Exception err)
			{
				// Errors already of the application type, such as those wrapped by SaveAddress,
				// are rethrown as they are after the rollback.
				if (trans!=null)	trans.Rollback();
				throw err;
			}
			catch (OleDbException err)
			{
				// Each catch rolls the transaction back before it rethrows, so no address or agency
				// written so far stays and the connection leaves the transaction.
				if (trans!=null)	trans.Rollback();
                throw new Bralerio.AppServices.Exception.Exception("SQL EXCEPTION occured in " +
                                                "Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.Agency.SaveMaster() " + err.Message, err);
			}
			catch (System.Exception err)
			{
				if (trans!=null)	trans.Rollback();
                throw new Bralerio.AppServices.Exception.Exception("SYSTEMs EXCEPTION occured in " +
                                                "Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.Agency.SaveMasterDetail() " + err.Message, err);
			}
			finally
			{
				comLib							= null;
				paraAgency						= null;
			}
			
			
			return saved;

		}
		
		/// <summary>
		/// Deletes an agency and its address in one transaction and returns true once committed.
		/// The policy lookup runs before the transaction opens. An agency that still has policies
		/// is refused by throwing an exception that carries an error collection, not by returning
		/// false.
		/// </summary>
		internal bool DeleteMaster(object AgencyID)
		{
            // Variable declaration
			ErrorCollection tempErrors			= null;
			bool deleted						= false;
			string displayMessage				= "";
			string strSQLQuery					= "";
			int dependantModuleID				= 0;
			int dependantTypeID					= 0;
			string dependantModuleName			= "";

			DataTable policies					= null;
			IDbTransaction trans				= null;
			IDbConnection conn					= null;
			
            // Code to initiate the method
			try
			{
				tempErrors=new ErrorCollection();

				strSQLQuery						= "Select PoliKey from UXpolicy Where AgenID = " + Convert.ToInt32(AgencyID);				
				policies						= dataLibrary.GetDataTable(strSQLQuery);
													
				conn							= dataLibrary.GetConnection();
				trans							= conn.BeginTransaction();
				
	
				if (policies.Rows.Count > 0) 
				{

					dependantModuleID			= 0;
					dependantTypeID				= 1;
					dependantModuleName			= "Agency";
					// The message packs module ID, type ID and module name, each followed by a
					// tilde, giving "0~1~Agency~" here.
					displayMessage				= dependantModuleID + "~" + dependantTypeID + "~" + dependantModuleName + "~";

					tempErrors.Add(displayMessage);
				}
				
				// Only entries that the collection filters as ErrorTypes.Error stop the delete.
				// The transaction opened above is rolled back by the catch that receives this
				// exception.
				if ( tempErrors != null && tempErrors.Filter(ErrorTypes.Error).Count > 0)
				{
					throw new Bralerio.AppServices.Exception.Exception(tempErrors);
				}

				// The address is found through AddrID in the UXAgenMast row, so this delete runs
				// before spAgencyDelete, while that row is still in place.
				strSQLQuery						= "Delete From UCAddrMast Where UCAddrMast.AddrID in" + 
					"(Select  UXAgenMast.AddrID  From UXAgenMast  Where UXAgenMast.AgenID = " + Convert.ToInt32(AgencyID) + ")";
				dataLibrary.ExecuteNonQuery(trans, 
								CommandType.Text, 
								strSQLQuery);

				strSQLQuery						= "EXECUTE spAgencyDelete " + Convert.ToInt32(AgencyID);
				dataLibrary.ExecuteNonQuery(trans, 
					CommandType.Text, 
					strSQLQuery);
			
				trans.Commit();
				deleted							= true;
			}
			catch (Bralerio.AppServices.Exception.Exception err)
			{
				if (trans != null)	trans.Rollback();
				throw err;
			}
			catch (OleDbException err)
			{
				if (trans != null)	trans.Rollback();
                throw new Bralerio.AppServices.Exception.Exception("SQL EXCEPTION occured in " +
                                                "Bralerio.AppServices.DataAccess.AccessDAL.VMGold.Catagory.DeleteCatagory() " + err.Message, err);
			}
			catch (System.Exception)
			{
				// Other exceptions, such as a format error from Convert.ToInt32, are rethrown
				// unwrapped after any rollback.
				if (trans != null)	trans.Rollback();
				throw;
			}
			
			return deleted;
		}
		
		/// <summary>
		/// Inserts or updates the address columns carried on the agency row, inside the caller's
		/// transaction, and returns the address ID used. Failures are wrapped and left for the
		/// caller to roll back.
		/// </summary>
		private int SaveAddress(DataRow addressDetails, IDbTransaction trans)
		{
            // Variable declaration
			IDbDataParameter[] paraAddress	        = null;
			CommonLib comLib			            = new CommonLib(dataLibrary);
			
			string strSQLQuery						= "";
			int masterID							= 0;
			
            // Code to initiate the method
			try
			{
				paraAddress							= new IDbDataParameter[11];

				paraAddress[0]						= new OleDbParameter("@address1", OleDbType.VarChar,40);
				paraAddress[0].Value				= addressDetails["Addr1"];
				paraAddress[1]						= new OleDbParameter("@address2", OleDbType.VarChar,40);
				paraAddress[1].Value				= addressDetails["Addr2"];
				paraAddress[2]						= new OleDbParameter("@address3", OleDbType.VarChar,40);
				paraAddress[2].Value				= addressDetails["Addr3"];
				paraAddress[3]						= new OleDbParameter("@address4", OleDbType.VarChar ,40);
				paraAddress[3].Value				= addressDetails["Addr4"];
				paraAddress[4]						= new OleDbParameter("@city", OleDbType.VarChar ,40);
				paraAddress[4].Value				= addressDetails["City"];
				paraAddress[5]						= new OleDbParameter("@stateID", OleDbType.TinyInt);
				paraAddress[5].Value				= addressDetails["StatID"];
				paraAddress[6]						= new OleDbParameter("@countryID", OleDbType.SmallInt);
				paraAddress[6].Value				= addressDetails["CounID"];
				paraAddress[7]						= new OleDbParameter("@stateDesc", OleDbType.VarChar ,25);
				paraAddress[7].Value				= addressDetails["StatDesc"];
				paraAddress[8]						= new OleDbParameter("@pinCode", OleDbType.VarChar ,10);
				paraAddress[8].Value				= addressDetails["PinCode"];
				paraAddress[9]						= new OleDbParameter("@subAreaID", OleDbType.Integer);
				paraAddress[9].Value				= addressDetails["SubAreaID"];
				paraAddress[10]						= new OleDbParameter("@addressID", OleDbType.Integer);
				paraAddress[10].Value				= addressDetails["AddrID"];

				// A DBNull AddrID draws a fresh ID from UCAddrMast and calls spAddressSave;
				// otherwise spAddressUpdate runs. The ID parameter, last in the array, is
				// overwritten with the new ID first, so both procedures receive a concrete ID.
				if (paraAddress[10].Value==System.DBNull.Value)
				{
					strSQLQuery						= "spAddressSave";
					masterID						= comLib.GetMasterNewID("UCAddrMast", "AddrID", trans);
					paraAddress[10].Value			= masterID;
				}
				else
				{
					strSQLQuery						= "spAddressUpdate";
					masterID						= Convert.ToInt32(paraAddress[10].Value); 
				}
				dataLibrary.ExecuteNonQuery(trans,
					CommandType.StoredProcedure, strSQLQuery, paraAddress);
			}
			catch (OleDbException err)
			{
                throw new Bralerio.AppServices.Exception.Exception("SQL EXCEPTION occured in " +
                                                  "Bralerio.AppServices.DataAccess.AccessDAL.VMGold.CustomerGroup.SaveAddress() " + err.Message, err);
            }
			catch (System.Exception err)
			{
                throw new Bralerio.AppServices.Exception.Exception("SYSTEMs EXCEPTION occured in " +
                                                  "Bralerio.AppServices.DataAccess.AccessDAL.VMGold.CustomerGroup.SaveAddress() " + err.Message, err);
            }
			finally
			{
				comLib								= null;
				paraAddress							= null;
			}
		
			return masterID;
		}
	}
}
