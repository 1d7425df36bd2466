/*
 * Exposes the agency master through the IDEMasterDALExtended interface. Each call creates a new
 * Agency over the same DataLib and returns its result. Validation instead goes to MasterValidate
 * with the UXAgenMast key. Exceptions already of the application's type pass through unchanged,
 * and any other exception is wrapped with this class's method name in the message. Filters and the
 * lookup view are not supported and return null.
 */
using System;
using System.Data;
using System.Data.OleDb;

using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.Exception;
using Bralerio.AppServices.DataAccess.IDAL.VMGold;
using Bralerio.Shared;
using Bralerio.Shared.VMGold.MI;

namespace Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI
{
	/// <summary>
	/// Summary description for AgencyMaster.
	/// </summary>
	public class AgencyMaster: IDEMasterDALExtended
	{
		#region Member Variables

		private DataLib dataLibrary			= null;
		#endregion

        #region Constructors
        public AgencyMaster()
        {
        }

        /// <summary>
        /// Every helper created below receives this DataLib; the parameterless constructor leaves
        /// it null.
        /// </summary>
        public AgencyMaster(DataLib datalib)
        {
            this.dataLibrary                = datalib;
        }
        #endregion

        #region Property
        //Gets Filter parameters in the Master Module
        public DBParameters FilterParameters
        {
            // Masters do not have any filters
            get { return null; }
            // Assigned filters are discarded, so the getter always returns null.
            set { }
        }
        #endregion

        #region Methods
         //Returns a dataset containing query output
        public DataSet GetLookUpViewData(DBParameters parameters)
        {
            // Masters do not have a look up grid
            return null;
        }

		#region IDEMasterDAL Members
	
		/// <summary>
		/// The uniqueness check itself lives in MasterValidate; its result is returned as is.
		/// </summary>
		public bool ValidateMaster(DataRow masterRow)
		{
			try
			{
                MasterValidate masterValidate   = new MasterValidate(dataLibrary);
				return masterValidate.CheckUniqueValidation(masterRow, MIDEMaster.UXAgenMast);
			}
			catch (Bralerio.AppServices.Exception.Exception err)
			{
				throw err;
			}
			catch (System.Exception err)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in " +
					"Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.BonusMaster.ValidateMaster() "
					+ err.Message, err);
			}
           
		}

		public DataRow GetMasterRow(object AgencyID)
		{
			try
			{
                // A fresh Agency per call means nothing is kept between calls except the shared
                // DataLib.
                Agency agency                   = new Agency(dataLibrary);
				return agency.GetMasterRow(AgencyID);
			}
			catch (Bralerio.AppServices.Exception.Exception err)
			{
				throw err;
			}
			catch (System.Exception err)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in " +
						"Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.AgencyMaster.GetMasterRow() "
						+ err.Message, err);
			}
		}

		public DataTable GetMasterKeyData(string sortColumn)
		{
			try
			{
                Agency agency                   = new Agency(dataLibrary);
				return agency.GetMasterKeyData(sortColumn);
			}
			catch (Bralerio.AppServices.Exception.Exception err)
			{
				throw err;
			}
			catch (System.Exception err)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in " +
						"Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.AgencyMaster.GetMasterKeyData() "
						+ err.Message, err);
			}
		}

		/// <summary>
		/// When policies still reference the agency, the exception carrying the error collection
		/// passes through unchanged, so callers see that rather than a false result.
		/// </summary>
		public bool DeleteMaster(object AgencyID)
		{
			try
			{
				Agency agency                   = new Agency(dataLibrary);
				return agency.DeleteMaster(AgencyID);
			}
			catch (Bralerio.AppServices.Exception.Exception err)
			{
				throw err;
			}
			catch (System.Exception err)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in " +
					"Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.AgencyMaster.DeleteMaster() "
					+ err.Message, err);
			}
		}

		/// <summary>
		/// True means the address and agency were committed together; any failure arrives as an
		/// exception instead.
		/// </summary>
		public bool SaveMaster(DataRow AgencyRow)
		{
			try
			{
                Agency agency                   = new Agency(dataLibrary);
				return agency.SaveMaster(AgencyRow);
			}
			catch (Bralerio.AppServices.Exception.Exception err)
			{
				throw err;
			}
			catch (System.Exception err)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in " +
					"Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.AgencyMaster.SaveMaster() "
					+ err.Message, err);
			}
		}
		#endregion
		#endregion
	}
}
