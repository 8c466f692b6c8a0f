-- System database: the tables the code reads that nothing in the project creates, in their
-- plainest form with the column types the readers expect (they unbox int, tinyint as byte,
-- bigint, datetime, varbinary as byte[]). The service creates its own tables (DorleLor_Config,
-- ID_CloudService) itself. ID_AutoExport is made only by DBWrapper.CreateAutoExportTable, which
-- nothing in the service calls; without it DBWrapper skips the auto-export entries.
-- No licence rows: a licence is registered, never seeded.
-- Rows the service only reads (licence, card types, users, mappings) carry the ids they are
-- given; rows the code inserts get theirs from IDENTITY.

-- Schema version, one row (versionId 1). From 26 on card types carry settingsJSON, from 43 on the
-- reference table has PhotoTakenDate, printedDate and printedByUser.
CREATE TABLE dbo.IDO360_DBVersion (
    versionId INT NOT NULL PRIMARY KEY,
    versionNumber INT NOT NULL
);
INSERT INTO dbo.IDO360_DBVersion (versionId, versionNumber) VALUES (1, 43);

CREATE TABLE dbo.IDO360_License (
    licenseId INT NOT NULL PRIMARY KEY,
    hardwareid NVARCHAR(250),
    license NVARCHAR(MAX),
    date_reg DATETIME,
    date_update DATETIME,
    licenseSNR NVARCHAR(250),
    commissionName NVARCHAR(250)
);

-- Card types; settingsJSON holds the rest of IDO360_CardType.
CREATE TABLE dbo.IDO360_CardType (
    cardTypeId INT NOT NULL PRIMARY KEY,
    name NVARCHAR(250) NOT NULL,
    settingsJSON NVARCHAR(MAX),
    catId INT NOT NULL DEFAULT 0
);

-- Layout versions of each card type.
CREATE TABLE dbo.IDO360_CardTypeVersion (
    cardTypeId INT NOT NULL,
    versionNumber INT NOT NULL,
    layoutFront NVARCHAR(MAX),
    layoutBack NVARCHAR(MAX),
    PRIMARY KEY (cardTypeId, versionNumber)
);

-- Users; loginPassword is stored encrypted, the flags are 0/1.
CREATE TABLE dbo.IDO360_User (
    userId INT NOT NULL PRIMARY KEY,
    loginName NVARCHAR(250) NOT NULL,
    loginPassword NVARCHAR(MAX) NOT NULL,
    roleId INT NOT NULL,
    active TINYINT NOT NULL DEFAULT 1,
    blocked TINYINT NOT NULL DEFAULT 0,
    uidLoginActive TINYINT NOT NULL DEFAULT 0,
    uidLoginData NVARCHAR(MAX),
    name NVARCHAR(250)
);

CREATE TABLE dbo.IDO360_Protocol (
    protocolId BIGINT IDENTITY(1,1) PRIMARY KEY,
    userAction INT NOT NULL,
    userId INT NOT NULL,
    protocolDate DATETIME NOT NULL,
    result INT NOT NULL,
    description NVARCHAR(MAX),
    customerId NVARCHAR(250),
    swVer NVARCHAR(50),
    dbVer INT,
    cardtypeId INT,
    cardtypeVer INT,
    cardtypeName NVARCHAR(250),
    mappingID INT,
    dataJSON NVARCHAR(MAX)
);

-- System configuration: one row per ConfigTag.
CREATE TABLE dbo.IDO360_Configuration (
    config_tag NVARCHAR(250) NOT NULL PRIMARY KEY,
    config_value NVARCHAR(MAX)
);

-- Customer tables the system knows; extraConfigJSON holds ExtraTableConfig.
CREATE TABLE dbo.IDO360_CustomerTableMapping (
    mappingID INT NOT NULL PRIMARY KEY,
    customerTableName NVARCHAR(250) NOT NULL,
    customerPrimaryKey NVARCHAR(250),
    isReadOnly TINYINT NOT NULL DEFAULT 0,
    extraConfigJSON NVARCHAR(MAX)
);

-- System data per customer record (customerID = the customer table's key as text, per
-- mappingID): one column per system field, named after ESystemField without "sys_".
CREATE TABLE dbo.IDO360_CustomerTableReference (
    referenceID INT IDENTITY(1,1) PRIMARY KEY,
    customerID NVARCHAR(250) NOT NULL,
    mappingID INT NOT NULL,
    cardId BIGINT,
    cardType INT,
    picture VARBINARY(MAX),
    createdByUser INT,
    createdDate DATETIME,
    uid1 VARCHAR(250),
    uid2 VARCHAR(250),
    printedByUser INT,
    printedDate DATETIME,
    emailAddr NVARCHAR(250),
    signature VARBINARY(MAX),
    walletValidDate DATETIME,
    updatedDate DATETIME,
    updatedByUser INT,
    printCounter INT,
    PhotoTakenDate DATETIME,
    RFIDEncodingDate DATETIME,
    RFIDEncodedByUser INT,
    thumbnail VARBINARY(MAX),
    deletedby INT,
    deletedTime DATETIME,
    remarks NVARCHAR(MAX),
    validfrom DATETIME,
    validto DATETIME,
    addinfo VARCHAR(MAX),
    onlinePicture INT,
    IO_Status INT,
    ExtPicture_Data VARBINARY(MAX),
    ExtPicture_Sig NVARCHAR(MAX),
    IO_Time INT,
    IO_Counter INT,
    IO_ExportDate DATETIME,
    IO_ExportImgDate DATETIME,
    IO_Job NVARCHAR(250),
    IO_Job2 NVARCHAR(250),
    IO_AlbumId INT,
    IO_Order DATETIME,
    IO_Motif NVARCHAR(250),
    CustomerHash DATETIME,
    CardUpdateRequired INT
);

-- Column configurations per mapping; columnJSON holds ColumnConfiguration.
CREATE TABLE dbo.IDO_ColumnConfiguration (
    columnConfigId INT IDENTITY(1,1) PRIMARY KEY,
    columnName NVARCHAR(250) NOT NULL,
    columnJSON NVARCHAR(MAX),
    mappingID INT NOT NULL
);
