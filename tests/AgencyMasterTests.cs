/*
 * Checks AgencyMaster on a fresh database file for each test: xUnit makes a new instance of the
 * class per test, so the field initializer gives every test its own DataLib from
 * TestDatabase.Create. NewAgency fills a row got from GetMasterRow(0), and Save stores it and
 * takes the highest AgenID in the key list as the new agency's id. The tests read back both the
 * agency columns and its address, through the opened row and through row counts of UXAgenMast and
 * UCAddrMast.
 */
using System;
using System.Data;
using System.Linq;
using Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI;
using Bralerio.Shared.DataAccess;
using Xunit;
using AppException = Bralerio.AppServices.Exception.Exception;

namespace Bralerio.Tests
{
	public class AgencyMasterTests
	{
		readonly DataLib dataLib = TestDatabase.Create();
		readonly AgencyMaster master;

		public AgencyMasterTests()
		{
			master = new AgencyMaster(dataLib);
		}

		DataRow NewAgency(string code, string name, int insurer, bool isDefault)
		{
			DataRow row = master.GetMasterRow(0);
			row["InsuID"] = insurer;
			row["AgenCode"] = code;
			row["AgenName"] = name;
			row["AgenSinc"] = new DateTime(2020, 4, 1);
			row["IsDefault"] = isDefault;
			row["ModiBy"] = 7;
			row["City"] = name + " City";
			row["PinCode"] = "560001";
			return row;
		}

		int Save(string code, string name, int insurer = 1, bool isDefault = false)
		{
			Assert.True(master.SaveMaster(NewAgency(code, name, insurer, isDefault)));
			// An empty sort column lists by id, and the largest AgenID is the row just saved as
			// long as new ids only grow.
			return master.GetMasterKeyData("").AsEnumerable().Max(row => row.Field<int>("AgenID"));
		}

		string[] Column(string sortColumn, string column)
		{
			return master.GetMasterKeyData(sortColumn).AsEnumerable().Select(row => Convert.ToString(row[column])).ToArray();
		}

		[Fact]
		public void ListSortsByTheColumnGivenAndByIdForNone()
		{
			Save("B2", "Alpha");
			Save("A1", "Charlie");
			Save("C3", "Bravo");

			Assert.Equal(new[] { "Alpha", "Bravo", "Charlie" }, Column("AgenName", "AgenName"));
			Assert.Equal(new[] { "A1", "B2", "C3" }, Column("AgenCode", "AgenCode"));
			// Column turns every value into a string with Convert.ToString, so the ids read as
			// "1", "2", "3" in save order: B2, then A1, then C3.
			Assert.Equal(new[] { "1", "2", "3" }, Column("", "AgenID"));
		}

		[Fact]
		public void OpenReturnsTheAgencyWithItsAddressOrANewEmptyRow()
		{
			int id = Save("A1", "Alpha");

			DataRow stored = master.GetMasterRow(id);
			Assert.Equal("Alpha", stored["AgenName"]);
			Assert.Equal("Alpha City", stored["City"]);
			Assert.Equal(new DateTime(2020, 4, 1), stored["AgenSinc"]);

			// No agency has id 99, so the answer is the same kind of row that a new agency starts
			// from: detached, with the full column set and a null AgenID.
			DataRow unknown = master.GetMasterRow(99);
			Assert.Equal(DataRowState.Detached, unknown.RowState);
			Assert.Equal(stored.Table.Columns.Count, unknown.Table.Columns.Count);
			Assert.True(unknown.IsNull("AgenID"));
		}

		[Fact]
		public void SaveNewStoresTheAgencyAndItsAddressUnderNewIds()
		{
			Save("A1", "Alpha");
			int id = Save("B2", "Bravo");

			DataRow stored = master.GetMasterRow(id);
			// Each save adds exactly one UCAddrMast row, so the second agency gets AgenID 2 and
			// its address AddrID 2.
			Assert.Equal(2, id);
			Assert.Equal(2, TestDatabase.Count(dataLib, "UCAddrMast"));
			Assert.Equal(2, stored["AddrID"]);
			Assert.Equal("Bravo City", stored["City"]);
		}

		[Fact]
		public void SaveChangedUpdatesTheAgencyAndItsAddressInPlace()
		{
			int id = Save("A1", "Alpha");
			DataRow row = master.GetMasterRow(id);
			row["AgenName"] = "Altered";
			row["City"] = "Elsewhere";

			Assert.True(master.SaveMaster(row));

			DataRow stored = master.GetMasterRow(id);
			Assert.Equal("Altered", stored["AgenName"]);
			Assert.Equal("Elsewhere", stored["City"]);
			// One row in each table after the second save means an opened row is updated rather
			// than added again.
			Assert.Equal(1, TestDatabase.Count(dataLib, "UXAgenMast"));
			Assert.Equal(1, TestDatabase.Count(dataLib, "UCAddrMast"));
		}

		[Fact]
		public void SavingADefaultAgencyClearsOnlyItsInsurersOtherDefaults()
		{
			// Alpha and Charlie share insurer 1 and Bravo has insurer 2, so saving Charlie as
			// default clears only Alpha's flag.
			int first = Save("A1", "Alpha", 1, true);
			int otherInsurer = Save("B2", "Bravo", 2, true);
			int second = Save("C3", "Charlie", 1, true);

			Assert.False((bool)master.GetMasterRow(first)["IsDefault"]);
			Assert.True((bool)master.GetMasterRow(otherInsurer)["IsDefault"]);
			Assert.True((bool)master.GetMasterRow(second)["IsDefault"]);
		}

		[Fact]
		public void DeleteRemovesTheAgencyAndItsAddress()
		{
			int kept = Save("A1", "Alpha");
			int id = Save("B2", "Bravo");

			Assert.True(master.DeleteMaster(id));

			Assert.Equal(new[] { kept.ToString() }, Column("", "AgenID"));
			Assert.Equal(1, TestDatabase.Count(dataLib, "UCAddrMast"));
		}

		[Fact]
		public void DeleteOfAnAgencyThatAPolicyRefersToIsRefused()
		{
			int id = Save("A1", "Alpha");
			// The policy row refers to AgenID 1, the id that Save just returned for the only
			// agency.
			dataLib.ExecuteNonQuery(CommandType.Text, "INSERT INTO UXpolicy (PoliKey, AgenID) VALUES (10, 1)");

			AppException refused = Assert.Throws<AppException>(() => master.DeleteMaster(id));

			// The refusal arrives as a single gathered error, compared word for word, and neither
			// the agency nor its address is removed.
			Assert.Equal("0~1~Agency~", Assert.Single(refused.Errors).Message);
			Assert.Equal("Alpha", master.GetMasterRow(id)["AgenName"]);
			Assert.Equal(1, TestDatabase.Count(dataLib, "UCAddrMast"));
		}

		[Fact]
		public void ARefusedDeleteLeavesTheDataLibUsable()
		{
			int id = Save("A1", "Alpha");
			dataLib.ExecuteNonQuery(CommandType.Text, "INSERT INTO UXpolicy (PoliKey, AgenID) VALUES (10, 1)");
			Assert.Throws<AppException>(() => master.DeleteMaster(id));

			// The same DataLib, whose one connection every call shares, must still save and delete
			// after the thrown exception.
			int other = Save("B2", "Bravo");

			Assert.True(master.DeleteMaster(other));
			Assert.Equal(new[] { id.ToString() }, Column("", "AgenID"));
		}

		[Fact]
		public void AFailedSaveLeavesNoAddressBehindAndTheDataLibUsable()
		{
			DataRow row = NewAgency("A1", "Alpha", 1, false);
			// A null IsDefault makes SaveMaster throw the application exception; the second call
			// saves a blank row made from the key list's table, which throws as well.
			row["IsDefault"] = DBNull.Value;

			Assert.Throws<AppException>(() => master.SaveMaster(row));
			Assert.Throws<AppException>(() => master.SaveMaster(master.GetMasterKeyData("").NewRow()));

			// Both tables stay empty, so no address outlives the failed saves, and the next save
			// still gets id 1.
			Assert.Equal(0, TestDatabase.Count(dataLib, "UCAddrMast"));
			Assert.Equal(0, TestDatabase.Count(dataLib, "UXAgenMast"));
			Assert.Equal(1, Save("B2", "Bravo"));
		}

		[Fact]
		public void ValidateRefusesASecondAgencyOfTheSameInsurerWithTheSameCode()
		{
			int id = Save("A1", "Alpha");

			// The same code passes under another insurer, a new code passes under the same
			// insurer, and the stored row passes because its own id is left out of the check.
			Assert.False(master.ValidateMaster(NewAgency("A1", "Bravo", 1, false)));
			Assert.True(master.ValidateMaster(NewAgency("A1", "Bravo", 2, false)));
			Assert.True(master.ValidateMaster(NewAgency("B2", "Bravo", 1, false)));
			Assert.True(master.ValidateMaster(master.GetMasterRow(id)));
		}
	}
}
