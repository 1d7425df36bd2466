// Makes a fresh database from the library's schema script, saves two agencies with their
// addresses through AgencyMaster and prints the agencies sorted by name.
using System;
using System.Data;
using System.IO;
using Bralerio.AppServices.DataAccess.AccessDAL.VMGold.MI;
using Bralerio.Shared.DataAccess;

// Deleting the previous run's file first lets the schema script below build on an empty database,
// and File.Delete does not throw when the file does not exist.
string file = Path.Combine(Path.GetTempPath(), "agency-example.mdb");
File.Delete(file);
DataLib dataLib = new DataLib("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + file);
// The script is cut at each semicolon, and pieces that hold only whitespace, such as the one after
// the last semicolon, are skipped.
foreach (string statement in File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Schema.sql")).Split(';'))
	if (statement.Trim() != "")
		dataLib.ExecuteNonQuery(CommandType.Text, statement);

AgencyMaster agencies = new AgencyMaster(dataLib);
foreach (string[] agency in new[] { new[] { "WST01", "Westside Agency", "Pune" }, new[] { "EST01", "Eastgate Agency", "Mumbai" } })
{
	// GetMasterRow(0) gives a new, detached row with every agency and address column, and the
	// tests check the same for any id that is not stored; saving it stores the first agency under
	// AgenID 1 and the second under 2.
	DataRow row = agencies.GetMasterRow(0);
	row["InsuID"] = 1;
	row["AgenCode"] = agency[0];
	row["AgenName"] = agency[1];
	row["IsDefault"] = false;
	row["City"] = agency[2];
	agencies.SaveMaster(row);
}

Console.WriteLine("Saved in " + file + ", sorted by name:");
// The key list is sorted by AgenName, so Eastgate prints before Westside; each key row is opened
// in full by its AgenID to reach the address columns.
foreach (DataRow key in agencies.GetMasterKeyData("AgenName").Rows)
{
	DataRow agency = agencies.GetMasterRow(key["AgenID"]);
	Console.WriteLine(agency["AgenID"] + "  " + agency["AgenCode"] + "  " + agency["AgenName"] + "  address " + agency["AddrID"] + ", " + agency["City"]);
}
