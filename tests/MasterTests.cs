/*
 * Runs the same jobs over four masters through IDEMasterDALExtended, each theory once for every
 * name in Masters, on a fresh database per test instance. Of maps a master's name to a new master
 * object on the test's DataLib, its id and sort columns and a Fill action. NewRow fills a row from
 * GetMasterRow(0), and Save stores one such row per name. Fill derives the unique values and the
 * sort value from the name, so rows filled for the same name collide under the unique rule, and
 * the names set the sorted order. Two facts then check a bill that a receipt refers to and the
 * import rules written for new ULIP funds.
 */
using System;
using System.Data;
using System.Linq;
using Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI;
using Bralerio.AppServices.DataAccess.IDAL.VMGold;
using Bralerio.Shared.DataAccess;
using Xunit;

namespace Bralerio.Tests
{
	// The commission bill, NAV entry, rider and ULIP fund masters, each job run through each.
	public class MasterTests
	{
		readonly DataLib dataLib = TestDatabase.Create();

		public static TheoryData<string> Masters = new TheoryData<string> { "CommissionBill", "NAVEntry", "Rider", "ULIPFund" };

		static DateTime Day(string name)
		{
			// The first letter sets the day: "A" gives the base day, "B" the next, "C" the one
			// after, so dates sort the way names do.
			return new DateTime(2024, 1, 1).AddDays(name[0] - 'A');
		}

		// The master, its id column, the column its list is sorted by, and how a row of it is
		// filled for a name: rows filled for the same name share their unique values.
		(IDEMasterDALExtended Master, string Id, string Sort, Action<DataRow, string> Fill) Of(string master)
		{
			switch (master)
			{
				case "CommissionBill":
					// Bills sort by BillCode, "BILL-" plus the name, so they order by name as
					// well.
					return (new CommissionBillMaster(dataLib), "CommBillID", "BillCode", (row, name) =>
					{
						row["BillCode"] = "BILL-" + name;
						row["BillDate"] = Day(name);
						row["AgenID"] = 1;
						row["NettAmou"] = 1250.5;
						row["ModeofPaym"] = "C";
						row["ModiBy"] = 1;
					});
				case "NAVEntry":
					return (new NAVEntryMaster(dataLib), "NAVID", "NAVDate", (row, name) =>
					{
						row["FundID"] = 1;
						row["NAVDate"] = Day(name);
						row["NAV"] = 10.25f;
						row["ModiBy"] = 1;
					});
				case "Rider":
					return (new RiderMaster(dataLib), "RideID", "RideName", (row, name) =>
					{
						row["InsuID"] = 1;
						row["RideName"] = "Rider " + name;
						row["RideShorName"] = name;
						row["RideDeta"] = "Accidental death benefit";
						row["ModiBy"] = 1;
					});
				default:
					return (new ULIPFundMaster(dataLib), "FundID", "FundName", (row, name) =>
					{
						row["InsuID"] = 1;
						row["FundName"] = "Fund " + name;
						row["FundShorName"] = name;
						row["FundCate"] = "E";
						row["InceDate"] = Day(name);
					});
			}
		}

		DataRow NewRow(string master, string name)
		{
			var of = Of(master);
			DataRow row = of.Master.GetMasterRow(0);
			of.Fill(row, name);
			return row;
		}

		void Save(string master, params string[] names)
		{
			foreach (string name in names)
				Assert.True(Of(master).Master.SaveMaster(NewRow(master, name)));
		}

		int[] Ids(string master, string sortColumn)
		{
			var of = Of(master);
			return of.Master.GetMasterKeyData(sortColumn).AsEnumerable().Select(row => row.Field<int>(of.Id)).ToArray();
		}

		[Theory, MemberData(nameof(Masters))]
		public void ListSortsByTheColumnGivenAndByIdForNone(string master)
		{
			Save(master, "B", "C", "A");

			// B, C and A are saved as ids 1, 2 and 3, so the sorted list puts A's id 3 first, then
			// 1 for B and 2 for C.
			Assert.Equal(new[] { 3, 1, 2 }, Ids(master, Of(master).Sort));
			Assert.Equal(new[] { 1, 2, 3 }, Ids(master, ""));
		}

		[Theory, MemberData(nameof(Masters))]
		public void OpenReturnsTheStoredRowOrANewEmptyRow(string master)
		{
			var of = Of(master);
			Save(master, "A");

			DataRow stored = of.Master.GetMasterRow(1);
			Assert.Equal(NewRow(master, "A")[of.Sort], stored[of.Sort]);

			DataRow unknown = of.Master.GetMasterRow(99);
			Assert.Equal(DataRowState.Detached, unknown.RowState);
			Assert.Equal(stored.Table.Columns.Count, unknown.Table.Columns.Count);
		}

		[Theory, MemberData(nameof(Masters))]
		public void SaveStoresANewRowUnderANewIdAndAChangedRowInPlace(string master)
		{
			var of = Of(master);
			Save(master, "A", "B");
			Assert.Equal(new[] { 1, 2 }, Ids(master, ""));

			DataRow changed = of.Master.GetMasterRow(2);
			// Refilling stored row 2 for "Z" changes its sort value; the ids that follow stay 1
			// and 2, so the row was updated in place.
			of.Fill(changed, "Z");
			Assert.True(of.Master.SaveMaster(changed));

			Assert.Equal(new[] { 1, 2 }, Ids(master, ""));
			Assert.Equal(NewRow(master, "Z")[of.Sort], of.Master.GetMasterRow(2)[of.Sort]);
		}

		[Theory, MemberData(nameof(Masters))]
		public void DeleteRemovesTheRow(string master)
		{
			Save(master, "A", "B");

			Assert.True(Of(master).Master.DeleteMaster(1));

			Assert.Equal(new[] { 2 }, Ids(master, ""));
		}

		[Theory, MemberData(nameof(Masters))]
		public void ValidateRefusesADuplicateOfTheUniqueValues(string master)
		{
			var of = Of(master);
			Save(master, "A");

			Assert.False(of.Master.ValidateMaster(NewRow(master, "A")));
			Assert.True(of.Master.ValidateMaster(NewRow(master, "B")));
			// The stored row passes because the unique check leaves out the row's own id.
			Assert.True(of.Master.ValidateMaster(of.Master.GetMasterRow(1)));
		}

		[Fact]
		public void ACommissionBillThatAReceiptRefersToIsNotDeleted()
		{
			Save("CommissionBill", "A");
			dataLib.ExecuteNonQuery(CommandType.Text, "INSERT INTO UXCommReceived (CommReceID, CommBillID) VALUES (1, 1)");

			// This master answers a refused delete with false, while the agency master throws the
			// application exception.
			Assert.False(Of("CommissionBill").Master.DeleteMaster(1));

			Assert.Equal(new[] { 1 }, Ids("CommissionBill", ""));
		}

		[Fact]
		public void SavingANewULIPFundWritesItsImportRuleAndSavingAChangedOneAddsNone()
		{
			// Insurer 1's short name is LIC, and each new fund gets one rule row whose Url is that
			// short name.
			dataLib.ExecuteNonQuery(CommandType.Text, "INSERT INTO UXInsuMast (InsuID, InsuShorName) VALUES (1, 'LIC')");
			Save("ULIPFund", "A", "B");

			Assert.True(Of("ULIPFund").Master.SaveMaster(Of("ULIPFund").Master.GetMasterRow(2)));

			DataTable rules = dataLib.GetDataTable("SELECT FundID, Url FROM SXNAVDataImpoRule ORDER BY FundID");
			// The flattened rows read fund 1, LIC, fund 2, LIC: re-saving fund 2 added no second
			// rule.
			Assert.Equal(new object[] { 1, "LIC", 2, "LIC" }, rules.AsEnumerable().SelectMany(row => row.ItemArray));
		}
	}
}
