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
