using System.Data;
using Bralerio.Shared;

namespace Bralerio.Shared
{
	/// <summary>
	/// The filter parameters of a module's look-up view; the masters take none.
	/// </summary>
	public class DBParameters
	{
	}
}

namespace Bralerio.Shared.VMGold.MI
{
	/// <summary>
	/// The masters whose unique rules MasterValidate knows.
	/// </summary>
	public enum MIDEMaster
	{
		UXAgenMast,
		UXCommBillMast,
		NAVEntry,
		Rider,
		ULIPFund
	}
}

namespace Bralerio.AppServices.DataAccess.IDAL.VMGold
{
	/// <summary>
	/// What the upper layers call on every master: list its key rows, open, validate, save and
	/// delete one row.
	/// </summary>
	public interface IDEMasterDALExtended
	{
		DataSet GetLookUpViewData(DBParameters parameters);

		bool ValidateMaster(DataRow masterRow);

		DataRow GetMasterRow(object masterID);

		DataTable GetMasterKeyData(string sortColumn);

		bool DeleteMaster(object masterID);

		bool SaveMaster(DataRow masterRow);
	}
}
