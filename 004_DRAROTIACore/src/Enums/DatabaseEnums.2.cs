namespace DRAROTIA.Core.Enums
{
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
    /// Licensable options; values may be stored through optionEnumVal, so new options go at the
    /// end.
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

    /// <summary>
    /// Member names serve as licence column names; swType is kept for backwards compatibility only.
    /// </summary>
    public enum License
    {
        licenseID,
        licenseCommission,  //commissionId
        licenseSerialNumber,
        PhysicalAddr,
        regKey,
        swProduct,          //product id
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

    /// <summary>
    /// Product names are used as they stand, and SoftwareProductTable holds id and name.
    /// </summary>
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
    /// Station type; the comments give the database of each, Access for Basic and MS SQL for Small
    /// Business.
    /// </summary>
    public enum SoftwareType
    {
        Basic_MSAccess,     //Basic station
        SmallBusiness_MSSQL, //Small Business station
    }

    public enum SoftwareTypeTable
    {
        typeID,
        typeName
    }
}
