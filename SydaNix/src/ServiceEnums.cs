namespace SydaNix
{
    /// <summary>
    /// Tags of the service's configuration rows and the column names of its own tables
    /// (configuration and cloud requests).
    /// </summary>
    public enum DBServiceConfig
    {
        serviceVersion,
        onlinePicture,
        autoImport,
        autoExport,
        wallet,
        autoDelete,

        configId,
        configTag,
        configValue,

        requestId,
        customerId,
        requestStatus,
        cloudServiceId,
        imgObj,
        imgSig,
        requestType,
        requestDate,
        deleteDate
    }

    /// <summary>
    /// Kind of a cloud request, stored as a number; 6 asks for background removal.
    /// </summary>
    public enum RequestType : byte
    {
        ExtImg = 0,
        RegistryBySearch = 1,
        BvdByCriteria = 2
    }

    public enum ImportInterval
    {
        Unknown
    }
}
