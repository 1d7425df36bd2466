-- The masters' tables and stored procedures, in Access SQL. Each procedure takes its parameters in the order its callers pass them.
CREATE TABLE UCAddrMast (AddrID INTEGER PRIMARY KEY, Addr1 VARCHAR(40), Addr2 VARCHAR(40), Addr3 VARCHAR(40), Addr4 VARCHAR(40), City VARCHAR(40),
	StatID TINYINT, CounID SMALLINT, StatDesc VARCHAR(25), PinCode VARCHAR(10), SubAreaID INTEGER);

CREATE TABLE UXAgenMast (AgenID INTEGER PRIMARY KEY, InsuID INTEGER, AgenInit CHAR(3), AgenCode VARCHAR(10), BranID INTEGER, AgenName VARCHAR(25),
	AgenShorName VARCHAR(15), AddrID INTEGER, LiceNumb VARCHAR(15), AgenSinc DATETIME, LiceReneDate DATETIME, IsDefault BIT,
	LogiName VARCHAR(25), Pwd VARCHAR(25), ModiBy SMALLINT);

CREATE TABLE UXpolicy (PoliKey INTEGER PRIMARY KEY, AgenID INTEGER);

CREATE PROCEDURE spAgencyGetKeyRows (@OrderBy VARCHAR(255)) AS
SELECT AgenID, AgenCode, AgenName FROM UXAgenMast
ORDER BY IIf(@OrderBy = '[AgenCode]', AgenCode, IIf(@OrderBy = '[AgenName]', AgenName, Null)), AgenID;

CREATE PROCEDURE spAgencyGetRow (@AgenID INTEGER) AS
SELECT UXAgenMast.*, Addr1, Addr2, Addr3, Addr4, City, StatID, CounID, StatDesc, PinCode, SubAreaID
FROM UXAgenMast LEFT JOIN UCAddrMast ON UXAgenMast.AddrID = UCAddrMast.AddrID WHERE UXAgenMast.AgenID = @AgenID;

CREATE PROCEDURE spAgencySave (@InsuID INTEGER, @AgenInit CHAR(3), @AgenCode VARCHAR(10), @BranID INTEGER, @AgenName VARCHAR(25),
	@AgenShorName VARCHAR(15), @AddrID INTEGER, @LiceNumb VARCHAR(15), @AgenSinc DATETIME, @LiceReneDate DATETIME, @IsDefault BIT,
	@LogiName VARCHAR(25), @Password VARCHAR(25), @userID SMALLINT, @AgencyID INTEGER) AS
INSERT INTO UXAgenMast (AgenID, InsuID, AgenInit, AgenCode, BranID, AgenName, AgenShorName, AddrID, LiceNumb, AgenSinc, LiceReneDate,
	IsDefault, LogiName, Pwd, ModiBy)
VALUES (@AgencyID, @InsuID, @AgenInit, @AgenCode, @BranID, @AgenName, @AgenShorName, @AddrID, @LiceNumb, @AgenSinc, @LiceReneDate,
	@IsDefault, @LogiName, @Password, @userID);

CREATE PROCEDURE spAgencyUpdate (@InsuID INTEGER, @AgenInit CHAR(3), @AgenCode VARCHAR(10), @BranID INTEGER, @AgenName VARCHAR(25),
	@AgenShorName VARCHAR(15), @AddrID INTEGER, @LiceNumb VARCHAR(15), @AgenSinc DATETIME, @LiceReneDate DATETIME, @IsDefault BIT,
	@LogiName VARCHAR(25), @Password VARCHAR(25), @userID SMALLINT, @AgencyID INTEGER) AS
UPDATE UXAgenMast SET InsuID = @InsuID, AgenInit = @AgenInit, AgenCode = @AgenCode, BranID = @BranID, AgenName = @AgenName,
	AgenShorName = @AgenShorName, AddrID = @AddrID, LiceNumb = @LiceNumb, AgenSinc = @AgenSinc, LiceReneDate = @LiceReneDate,
	IsDefault = @IsDefault, LogiName = @LogiName, Pwd = @Password, ModiBy = @userID
WHERE AgenID = @AgencyID;

CREATE PROCEDURE spAgencyDelete (@AgenID INTEGER) AS
DELETE FROM UXAgenMast WHERE AgenID = @AgenID;

CREATE PROCEDURE spAddressSave (@address1 VARCHAR(40), @address2 VARCHAR(40), @address3 VARCHAR(40), @address4 VARCHAR(40), @city VARCHAR(40),
	@stateID TINYINT, @countryID SMALLINT, @stateDesc VARCHAR(25), @pinCode VARCHAR(10), @subAreaID INTEGER, @addressID INTEGER) AS
INSERT INTO UCAddrMast (AddrID, Addr1, Addr2, Addr3, Addr4, City, StatID, CounID, StatDesc, PinCode, SubAreaID)
VALUES (@addressID, @address1, @address2, @address3, @address4, @city, @stateID, @countryID, @stateDesc, @pinCode, @subAreaID);

CREATE PROCEDURE spAddressUpdate (@address1 VARCHAR(40), @address2 VARCHAR(40), @address3 VARCHAR(40), @address4 VARCHAR(40), @city VARCHAR(40),
	@stateID TINYINT, @countryID SMALLINT, @stateDesc VARCHAR(25), @pinCode VARCHAR(10), @subAreaID INTEGER, @addressID INTEGER) AS
UPDATE UCAddrMast SET Addr1 = @address1, Addr2 = @address2, Addr3 = @address3, Addr4 = @address4, City = @city, StatID = @stateID,
	CounID = @countryID, StatDesc = @stateDesc, PinCode = @pinCode, SubAreaID = @subAreaID
WHERE AddrID = @addressID;

CREATE TABLE UXCommBillMast (CommBillID INTEGER PRIMARY KEY, BillCode VARCHAR(12), BillDate DATETIME, PaymPeriStarDate DATETIME,
	PaymPeriEndDate DATETIME, AgenID INTEGER, FirsYearComm DOUBLE, ReneComm DOUBLE, BonuComm DOUBLE, TopUpComm DOUBLE, Recoveries DOUBLE,
	ServTax DOUBLE, TDS DOUBLE, OtheDedu DOUBLE, NettAmou DOUBLE, ModeofPaym CHAR(1), CheqNumb VARCHAR(15), BankBran VARCHAR(50),
	Remarks VARCHAR(50), ModiBy SMALLINT);

CREATE TABLE UXCommReceived (CommReceID INTEGER PRIMARY KEY, CommBillID INTEGER);

CREATE PROCEDURE spCommBillGetKeyRows (@OrderBy VARCHAR(255)) AS
SELECT CommBillID, BillCode, BillDate FROM UXCommBillMast
ORDER BY IIf(@OrderBy = '[BillCode]', BillCode, IIf(@OrderBy = '[BillDate]', BillDate, Null)), CommBillID;

CREATE PROCEDURE spCommBillGetRow (@CommBillID INTEGER) AS
SELECT * FROM UXCommBillMast WHERE CommBillID = @CommBillID;

CREATE PROCEDURE spCommBillSave (@BillCode VARCHAR(12), @BillDate DATETIME, @PaymPeriStarDate DATETIME, @PaymPeriEndDate DATETIME,
	@AgenID INTEGER, @FirsYearComm DOUBLE, @ReneComm DOUBLE, @BonuComm DOUBLE, @TopUpComm DOUBLE, @Recoveries DOUBLE, @ServTax DOUBLE,
	@TDS DOUBLE, @OtheDedu DOUBLE, @NettAmou DOUBLE, @ModeofPaym CHAR(1), @CheqNumb VARCHAR(15), @BankBran VARCHAR(50),
	@Remarks VARCHAR(50), @userID SMALLINT, @CommBillID INTEGER) AS
INSERT INTO UXCommBillMast (CommBillID, BillCode, BillDate, PaymPeriStarDate, PaymPeriEndDate, AgenID, FirsYearComm, ReneComm, BonuComm,
	TopUpComm, Recoveries, ServTax, TDS, OtheDedu, NettAmou, ModeofPaym, CheqNumb, BankBran, Remarks, ModiBy)
VALUES (@CommBillID, @BillCode, @BillDate, @PaymPeriStarDate, @PaymPeriEndDate, @AgenID, @FirsYearComm, @ReneComm, @BonuComm,
	@TopUpComm, @Recoveries, @ServTax, @TDS, @OtheDedu, @NettAmou, @ModeofPaym, @CheqNumb, @BankBran, @Remarks, @userID);

CREATE PROCEDURE spCommBillUpdate (@BillCode VARCHAR(12), @BillDate DATETIME, @PaymPeriStarDate DATETIME, @PaymPeriEndDate DATETIME,
	@AgenID INTEGER, @FirsYearComm DOUBLE, @ReneComm DOUBLE, @BonuComm DOUBLE, @TopUpComm DOUBLE, @Recoveries DOUBLE, @ServTax DOUBLE,
	@TDS DOUBLE, @OtheDedu DOUBLE, @NettAmou DOUBLE, @ModeofPaym CHAR(1), @CheqNumb VARCHAR(15), @BankBran VARCHAR(50),
	@Remarks VARCHAR(50), @userID SMALLINT, @CommBillID INTEGER) AS
UPDATE UXCommBillMast SET BillCode = @BillCode, BillDate = @BillDate, PaymPeriStarDate = @PaymPeriStarDate,
	PaymPeriEndDate = @PaymPeriEndDate, AgenID = @AgenID, FirsYearComm = @FirsYearComm, ReneComm = @ReneComm, BonuComm = @BonuComm,
	TopUpComm = @TopUpComm, Recoveries = @Recoveries, ServTax = @ServTax, TDS = @TDS, OtheDedu = @OtheDedu, NettAmou = @NettAmou,
	ModeofPaym = @ModeofPaym, CheqNumb = @CheqNumb, BankBran = @BankBran, Remarks = @Remarks, ModiBy = @userID
WHERE CommBillID = @CommBillID;

CREATE PROCEDURE spCommBillDelete (@CommBillID INTEGER) AS
DELETE FROM UXCommBillMast WHERE CommBillID = @CommBillID;

CREATE TABLE UXNAVHist (NAVID INTEGER PRIMARY KEY, FundID INTEGER, NAVDate DATETIME, NAV DOUBLE, ModiBy SMALLINT);

CREATE PROCEDURE spNAVEntryGetKeyRows (@OrderBy VARCHAR(255)) AS
SELECT NAVID, FundID, NAVDate, NAV FROM UXNAVHist
ORDER BY IIf(@OrderBy = '[FundID]', FundID, IIf(@OrderBy = '[NAVDate]', NAVDate, IIf(@OrderBy = '[NAV]', NAV, Null))), NAVID;

CREATE PROCEDURE spNAVEntryGetRow (@NAVID INTEGER) AS
SELECT * FROM UXNAVHist WHERE NAVID = @NAVID;

CREATE PROCEDURE spNAVEntrySave (@FundID INTEGER, @NAVDate DATETIME, @NAV DOUBLE, @userID SMALLINT, @NAVID INTEGER) AS
INSERT INTO UXNAVHist (NAVID, FundID, NAVDate, NAV, ModiBy) VALUES (@NAVID, @FundID, @NAVDate, @NAV, @userID);

CREATE PROCEDURE spNAVEntryUpdate (@FundID INTEGER, @NAVDate DATETIME, @NAV DOUBLE, @userID SMALLINT, @NAVID INTEGER) AS
UPDATE UXNAVHist SET FundID = @FundID, NAVDate = @NAVDate, NAV = @NAV, ModiBy = @userID WHERE NAVID = @NAVID;

CREATE PROCEDURE spNAVEntryDelete (@NAVID INTEGER) AS
DELETE FROM UXNAVHist WHERE NAVID = @NAVID;

CREATE TABLE UXRideMast (RideID INTEGER PRIMARY KEY, InsuID INTEGER, RideName VARCHAR(50), RideShorName VARCHAR(15), RideDeta TEXT,
	VMProRideId INTEGER, ModiBy INTEGER);

CREATE PROCEDURE spRiderGetKeyRows (@OrderBy VARCHAR(255)) AS
SELECT RideID, RideName, RideShorName FROM UXRideMast
ORDER BY IIf(@OrderBy = '[RideName]', RideName, IIf(@OrderBy = '[RideShorName]', RideShorName, Null)), RideID;

CREATE PROCEDURE spRiderGetRow (@RideID INTEGER) AS
SELECT * FROM UXRideMast WHERE RideID = @RideID;

CREATE PROCEDURE spRiderSave (@InsurerID INTEGER, @RiderName VARCHAR(50), @RiderShortName VARCHAR(15), @RiderDetails TEXT,
	@VMProRideId INTEGER, @userID INTEGER, @RiderID INTEGER) AS
INSERT INTO UXRideMast (RideID, InsuID, RideName, RideShorName, RideDeta, VMProRideId, ModiBy)
VALUES (@RiderID, @InsurerID, @RiderName, @RiderShortName, @RiderDetails, @VMProRideId, @userID);

CREATE PROCEDURE spRiderUpdate (@InsurerID INTEGER, @RiderName VARCHAR(50), @RiderShortName VARCHAR(15), @RiderDetails TEXT,
	@VMProRideId INTEGER, @userID INTEGER, @RiderID INTEGER) AS
UPDATE UXRideMast SET InsuID = @InsurerID, RideName = @RiderName, RideShorName = @RiderShortName, RideDeta = @RiderDetails,
	VMProRideId = @VMProRideId, ModiBy = @userID
WHERE RideID = @RiderID;

CREATE PROCEDURE spRiderDelete (@RideID INTEGER) AS
DELETE FROM UXRideMast WHERE RideID = @RideID;

CREATE TABLE UXInsuMast (InsuID INTEGER PRIMARY KEY, InsuShorName VARCHAR(15));

CREATE TABLE UXFundMast (FundID INTEGER PRIMARY KEY, InsuID INTEGER, FundName VARCHAR(60), FundShorName VARCHAR(20), FundCate VARCHAR(1),
	InceDate DATETIME, VMProFundId INTEGER);

CREATE TABLE SXNAVDataImpoRule (FundID INTEGER, Url VARCHAR(255));

CREATE PROCEDURE spUlipFundGetKeyRow (@OrderBy VARCHAR(255)) AS
SELECT FundID, FundName, FundShorName FROM UXFundMast
ORDER BY IIf(@OrderBy = '[FundName]', FundName, IIf(@OrderBy = '[FundShorName]', FundShorName, Null)), FundID;

CREATE PROCEDURE spUlipFundGetRow (@FundID INTEGER) AS
SELECT * FROM UXFundMast WHERE FundID = @FundID;

CREATE PROCEDURE spUlipFundSave (@InsurerID INTEGER, @FundName VARCHAR(60), @FundShortName VARCHAR(20), @FundCate VARCHAR(1),
	@InceDate DATETIME, @VMProFundId INTEGER, @FundID INTEGER) AS
INSERT INTO UXFundMast (FundID, InsuID, FundName, FundShorName, FundCate, InceDate, VMProFundId)
VALUES (@FundID, @InsurerID, @FundName, @FundShortName, @FundCate, @InceDate, @VMProFundId);

CREATE PROCEDURE spUlipFundUpdate (@InsurerID INTEGER, @FundName VARCHAR(60), @FundShortName VARCHAR(20), @FundCate VARCHAR(1),
	@InceDate DATETIME, @VMProFundId INTEGER, @FundID INTEGER) AS
UPDATE UXFundMast SET InsuID = @InsurerID, FundName = @FundName, FundShorName = @FundShortName, FundCate = @FundCate,
	InceDate = @InceDate, VMProFundId = @VMProFundId
WHERE FundID = @FundID;

CREATE PROCEDURE spUlipFundDelete (@FundID INTEGER) AS
DELETE FROM UXFundMast WHERE FundID = @FundID;
