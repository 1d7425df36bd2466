/*
 * Exposes commission bills through IDEMasterDALExtended. Each call creates a new CommissionBill
 * over the shared DataLib and returns its result, while validation goes to MasterValidate with the
 * UXCommBillMast key. Application exceptions pass through unchanged, and any other exception is
 * wrapped with this class's method name. Filters and the lookup view are unsupported and return
 * null.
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
	/// Summary description for CommissionBillMaster.
	/// </summary>
	public class CommissionBillMaster: IDEMasterDALExtended
	{
		#region Member Variables

		private DataLib dataLibrary			= null;
		#endregion

        #region Constructors
        public CommissionBillMaster()
        {
        }

        /// <summary>
        /// Each CommissionBill created below receives this DataLib; the parameterless constructor
        /// leaves it null.
        /// </summary>
        public CommissionBillMaster(DataLib datalib)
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
            // Assigned filters are discarded; the getter always returns null.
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
		/// The uniqueness check is delegated to MasterValidate with the commission bill master key,
		/// and its result is returned as is.
		/// </summary>
		public bool ValidateMaster(DataRow masterRow)
		{
			try
			{
                MasterValidate masterValidate   = new MasterValidate(dataLibrary);
				return masterValidate.CheckUniqueValidation(masterRow, MIDEMaster.UXCommBillMast);
			}
			catch (Bralerio.AppServices.Exception.Exception err)
			{
				throw err;
			}
			catch (System.Exception err)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in " +
					"Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.CommissionBillMaster.ValidateMaster() "
					+ err.Message, err);
			}
           
		}

		public DataRow GetMasterRow(object commBillID)
		{
			try
			{
                CommissionBill commBill                   = new CommissionBill(dataLibrary);
				return commBill.GetMasterRow(commBillID);
			}
			catch (Bralerio.AppServices.Exception.Exception err)
			{
				throw err;
			}
			catch (System.Exception err)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in " +
						"Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.CommissionBillMaster.GetMasterRow() "
						+ err.Message, err);
			}
		}

		public DataTable GetMasterKeyData(string sortColumn)
		{
			try
			{
                CommissionBill commBill                   = new CommissionBill(dataLibrary);
				return commBill.GetMasterKeyData(sortColumn);
			}
			catch (Bralerio.AppServices.Exception.Exception err)
			{
				throw err;
			}
			catch (System.Exception err)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in " +
						"Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.CommissionBillMaster.GetMasterKeyData() "
						+ err.Message, err);
			}
		}

		/// <summary>
		/// A false result means received-commission rows still refer to the bill and nothing was
		/// deleted. This differs from the agency delete, which throws when it is blocked.
		/// </summary>
		public bool DeleteMaster(object commBillID)
		{
			try
			{
				CommissionBill commBill                   = new CommissionBill(dataLibrary);
				return commBill.DeleteMaster(commBillID);
			}
			catch (Bralerio.AppServices.Exception.Exception err)
			{
				throw err;
			}
			catch (System.Exception err)
			{
				// Exceptions that CommissionBill lets through unwrapped, such as a format error
				// from the ID conversion in its delete, are wrapped here.
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in " +
					"Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.CommissionBillMaster.DeleteMaster() "
					+ err.Message, err);
			}
		}

		/// <summary>
		/// True means the insert or update procedure ran. Drawing the ID and calling the procedure
		/// are not wrapped in a transaction.
		/// </summary>
		public bool SaveMaster(DataRow commBillRow)
		{
			try
			{
                CommissionBill commBill                   = new CommissionBill(dataLibrary);
				return commBill.SaveMaster(commBillRow);
			}
			catch (Bralerio.AppServices.Exception.Exception err)
			{
				throw err;
			}
			catch (System.Exception err)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM exception occured in " +
					"Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI.CommissionBillMaster.SaveMaster() "
					+ err.Message, err);
			}
		}
		#endregion
		#endregion
	}
}
