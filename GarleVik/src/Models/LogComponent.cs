/*
 * Categories attached to log entries; for event log writes the numeric value becomes the entry's
 * category.
 */
namespace GarleVik.Models
{
    public enum LogComponent : int
    {
        Unclassified = 1,
        Config = 2,
        Database = 3,
        Mail = 4,
        Import = 5,
        Export = 6,
        DefaultValues = 7,
        OnlinePictureService = 8,
        ServiceRun = 9,
        WalletService = 10,
        AutoDelete = 11,
        ExtImagePOST = 12,
        ExtImageGET = 13,
    }
}
