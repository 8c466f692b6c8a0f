/*
 * Declares plain enums whose members have no explicit values. Each member's number is therefore
 * its position counted from 0, and Enum.ToString returns its name exactly as spelled, including
 * casing and prefixes. The sets cover table names, column names of many tables, configuration
 * tags, licensing and product-option records, protocol actions and software products. Nothing here
 * reads or writes data; the file only fixes names and numbers. Inserting, removing or reordering a
 * member shifts the number of every member after it, and renaming one changes the string its
 * ToString yields.
 */
namespace DRAROTIA.Core.Enums
{
    public enum ClientLockTable
    {
        clientLockID,
        clientMAC, // unique
        lockedDatetime,
        softwareUser
    }

    public enum Col_CardCategory
    {
        id,
        name,
        description,
    }

    public enum Col_CardtypeMagnetEncoding
    {
        id,
        cardTypeId,
        track1,
        track2,
        track3,

    }

    public enum Col_CardtypeUniC10Commission
    {
        id,
        cardtypeId,
        unic10commission,
        unic10codingBatch,
        unic10CodingBatchId,
    }

    public enum Col_CodingfileVardata
    {
        id,
        cardtypeId,
        codingFile,
        useDBColumn,
        areaName,
        val,
    }

    public enum Col_CommonSettings
    {
        id,
        useDefaultCardtype,
        defaultCardtype,
    }

    public enum Col_PrioDisplayField
    {
        id,
        columnName
    }

    public enum Col_Protocol
    {
        protocolId,
        userAction,
        userId,
        protocolDate,
        result,
        description,
        customerId,
        swVer,
        dbVer,
        mappingID,
        dataJSON
    }

    public enum Col_ProtocolCardtype
    {
        protocolCardtypeId,
        protocolId,
        cardtypeId,
        cardtypeVer,
        cardtypeName,
    }

    public enum Col_UniC10Vardata
    {
        id,
        cardtypeId,
        commissionId,
        useDBColumn,
        areaName,
        val,
    }

    public enum Col_UserAction
    {
        userActionId,
        name_system,
        name_en,
        name_de,
        name_fr,
        name_es,
    }

    /// <summary>
    /// Blank lines between groups do not affect numbering: name is 0, the rights run from
    /// editLayout at 1 to fileExport at 10, and rightsJSON is 11. These are sequential values, not
    /// bit flags, so combining members with | does not form a set of rights.
    /// </summary>
    public enum Col_UserGroup
    {
        name,

        editLayout,
        editCardtype,
        createCardtype,

        editData,
        printCard,
        multiprintCard,

        changeSettings,

        editUsers,

        fileImport,
        fileExport,
        rightsJSON
    }

    public enum ConfigTable
    {
        config_tag,
        config_value
    }

    /// <summary>
    /// Each tag's number is fixed by its position, for example useCategory is 0 and saltoSettings
    /// is 24.
    /// </summary>
    public enum ConfigTag
    {
        useCategory,        //not used anymore (for compatibility only)
        useDefaultCardtype, //not used anymore (for compatibility only)
        defaultCardtypeId,  //not used anymore (for compatibility only)
        useUniC10Webservice,
        codingSourceFolder,
        unic10WebserviceAddr,
        unic10User,
        unic10Password,
        imageDir,
        privacyActive,
        splashScreenFile,
        globalAutoNum,                  //not used anymore (for compatibility only), use "useAutoNum" in "AutoNumConfig" in table "CardType" instead
        globalAutoNumTrigger,           //not used anymore (for compatibility only), use "useAutoNumTrigger" in "AutoNumConfig" in table "CardType" instead
        globalAutoFrom,                 //not used anymore (for compatibility only), use "startNum" in "AutoNumConfig" in table "CardType" instead
        globalAutoTo,                   //not used anymore (for compatibility only), use "endNum" in "AutoNumConfig" in table "CardType" instead
        globalAutoNumCol,               //not used anymore (for compatibility only), use "numCol" in "AutoNumConfig" in table "CardType" instead
        allowDuplicateIds,              //not used anymore (for compatibility only), use "allowDuplicateIds" in "AutoNumConfig" in table "CardType" instead
        /// <summary>
        /// The nine retired tags above stay declared, so retryFails keeps the number 17 and every
        /// later tag keeps its number. Deleting them would move retryFails down to 8.
        /// </summary>
        retryFails,
        pictureConfig,
        signPadConfig,
        activeDirectoryConfig,
        advancedConfiguration,
        extendedAutoNumConfig,
        scriptButtonsConfig,
        saltoSettings
    }

    public enum Customer
    {
         customerID,
         customerName,
         customerNumber
    }

    public enum CustomerPreDefField
    {
        id,
        customerColumnName,
        val
    }

    public enum CustomerTableMapping
    {
        mappingID,
        customerTableName,
        customerPrimaryKey,
        isReadOnly,
        extraConfigJSON
    }

    public enum CustomerTableReference
    {
        referenceID,
        customerID,
        mappingID
    }

    /// <summary>
    /// Members spread over three source lines form one sequence: id is 0, autoNum starts the second
    /// line at 13 and protocolId starts the third at 31.
    /// </summary>
    public enum DB_ColumnNames
    {
        id, versionId, versionNumber, cardTypeId, catId, name, layoutFront, layoutBack, printFront, printBack, codeCard, readCard, prePrintDialog,
        autoNum, autoNumFrom, autoNumTo, autoNumCol, accessId, magnetEnc, userId, codingFileId, codingInfoId, codingFile, filePath, isRdx, roleId, loginName, loginPassword, active, uidLoginActive, uidLoginData,
        protocolId, dataId, cardNum, userActionId, protocolDate, result, shortDesc, softwareVersion, uidId, rightId, archiveId, customerId, customerCardtypeId, blocked
    }

    /// <summary>
    /// INT_PRIMARY_KEY is 0, so it is the value an unassigned field of this type holds.
    /// </summary>
    public enum DB_DataType
    {
        INT_PRIMARY_KEY,
        BIGINT_PRIMARY_KEY,
        INT,
        TINYINT,
        BIGINT,
        VARCHAR,
        VARCHAR_MAX,
        DATETIME,
        BLOB,
        NVARCHAR,
        NVARCHAR_MAX,
        BIT,
        GUID,
        TEXT_PRIMARY_KEY,
        DECIMAL,
        CHAR,
        /// <summary>
        /// The last three members, 16 to 18, name no storage type. Adding a column type above them
        /// would renumber them.
        /// </summary>
        ERROR_TYPE,
        UNKNOWN_TYPE,
        NOT_INCLUDED
    }

    /// <summary>
    /// ACCESS is 0, so an unassigned DB_TYPE field reads as ACCESS, not MS_SQL or ORACLE.
    /// </summary>
    public enum DB_TYPE
    {
        ACCESS,
        MS_SQL,
        ORACLE
    }

    /// <summary>
    /// Names do not share one prefix. Most start with IDO360_, but IDO_ClientLock,
    /// IDO_ColumnConfiguration and IDO_Report start with IDO_, so building or stripping a prefix on
    /// ToString output must handle both.
    /// </summary>
    public enum DB_Tables
    {
        IDO360_DBVersion, 
        IDO360_License, 
        IDO360_CardCategory, 
        IDO360_CardType, 
        IDO360_CardTypeVersion, 
        IDO360_CardtypeCodingFile, 
        IDO360_CodingfileVardata, 
        IDO360_CardtypeUniC10Commission, 
        IDO360_CardtypeUniC10Vardata, 
        IDO360_User,
        IDO360_UserGroup, 
        IDO360_UsergroupCardtype, 
        IDO360_UserAction, 
        IDO360_Protocol, 
        IDO360_RequiredField, 
        IDO360_CustomerPreDefValue, 
        IDO360_PrioDisplayField, 
        IDO360_UserSettings, 
        IDO360_Configuration, 
        IDO_ClientLock, 
        IDO360_CustomerTableMapping, 
        IDO360_CustomerTableReference, 
        IDO360_SavedFilter, 
        IDO_ColumnConfiguration, 
        IDO_Report 
    }

    /// <summary>
    /// Members from cardId to RFIDEncodedByUser appear in the same order as sys_cardId to
    /// sys_RFIDEncodedByUser in ESystemField, but primaryKeyColumn at 0 shifts them by one. cardId
    /// is 1 here while sys_cardId is 0, so matching the two by number is off by one, and matching
    /// by name needs the sys_ prefix.
    /// </summary>
    public enum RequiredCustomerFields
    {
        primaryKeyColumn,
        cardId,
        cardType,
        picture,
        createdByUser,
        createdDate,
        uid1,
        uid2,
        printedByUser,
        printedDate,
        emailAddr,
        signature,
        walletValidDate,
        updatedDate,
        updatedByUser,
        printCounter,
        PhotoTakenDate,
        RFIDEncodingDate,
        RFIDEncodedByUser
    }

    public enum RequiredFieldMatch
    {
        id,
        customerFieldName,
        fieldType,
        requiredFieldName
    }

    public enum SavedFilterColumns
    {
        filterID,
        filterName,
        userID,
        isActive,
        filterJSON
    }

    public enum TableColumnConfiguration
    {
        columnConfigId,
        columnName,
        columnJSON
    }

    public enum TableReport
    {
        reportId,
        reportName,
        reportFile,
        reportOptions
    }

    public enum UserConfigType
    {
        ColumnDisplayOrder,
        Export,
        Import,
        PreFilter
    }

    public enum UserSettingsColumns
    {
        settingsId,
        userId,
        savedDataColumns,
        configProfile,
        settingsObject
    }

    public enum DRAROTIA_CreditProtocol
    {
        creditProtocolId,
        licenseId,
        creditType,
        requestDate
    }

    public enum DRAROTIA_LicenseOption
    {
        licenseOptionId,
        licenseId,
        optionId
    }

    /// <summary>
    /// Options run from unic10interface at 0 to BvdBusinessSearch at 17. Casing varies between
    /// members, and ToString keeps it.
    /// </summary>
    public enum DRAROTIA_Option
    {
        unic10interface,
        unic10Encoding,
        dbServiceTool,
        onlinePictureService,
        onlinePictureCutToSize,
        walletService,
        sendToIDService,
        autoImport,
        autoExport,
        printReport,
        activeDirectoryLogin,
        maintenanceContract,
        HybridConnect,
        scriptButtons,
        varioITPlugin,
        RemoveBackground,
        ContactFinder,
        BvdBusinessSearch
    }

    public enum DRAROTIA_OptionTable
    {
        optionId,
        optionEnumVal,
        optionStringVal,
        softwareProduct
    }

    public enum DRAROTIA_PictureCounterActivation
    {
        pictureCounterActivationId,
        licenseId,
        credit,
        creditDate,
        creditType
    }

    public enum IDO_DBVersion
    {
        dbVersionId,
        dbVersionNum,
    }

    public enum License
    {
        licenseID,
        licenseCommission,  //commissionId
        licenseSerialNumber,
        PhysicalAddr,
        regKey,
        swProduct,          //product id
        /// <summary>
        /// Keeping swType declared holds customerID at 7 and every later column at its current
        /// number.
        /// </summary>
        swType,             //not used anymore , only for backwards compatiblity
        customerID,
        ipAddr,
        regDate,
        regDeleteDate,
        reactivationDeadline,
        validFrom,
        validTo,
        maxUsers,
        regServer,
        licenseDetails,
        swVersion
    }

    public enum LicenseProcotol
    {
        licenseProcotolID,
        action,
        logTimestamp,
        comment,
        windowsUser
    }



    public enum LicenseTable
    {
        licenseId,
        hardwareid,
        license,
        date_reg,
        date_update,
        licenseSNR,
        commissionName
    }


    /// <summary>
    /// CREATE is 0, so a default ProtocolAction reads as CREATE.
    /// </summary>
    public enum ProtocolAction
    {
        CREATE,
        UPDATE,
        DELETE,
        ACTIVATE_MANUALLY,
        ACTIVATE_ONLINE,
        RETURN,
        CREDIT_ADD,
        REACTIVATE
    }

    public enum SoftwareProduct
    {
        IDOffice_Sky, DBService360, DBServiceSky
    }

    public enum SoftwareProductTable
    {
        productID,
        productName
    }


    /// <summary>
    /// NONE is 2, not 0. default(SoftwareType) and an unassigned field give Basic_MSAccess, so a
    /// missing type reads as NONE only when set explicitly.
    /// </summary>
    public enum SoftwareType
    {
        Basic_MSAccess,     //Basic station
        SmallBusiness_MSSQL, //Small Business station
        NONE
    }

    public enum SoftwareTypeTable
    {
        typeID,
        typeName
    }
}
