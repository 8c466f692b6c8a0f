/*
 * Declares two enums; in AutoNumTrigger, INSERT is 0, so unassigned trigger fields read as INSERT.
 */
using System.Numerics;

namespace DRAROTIA.Core.Models
{
    public enum AutoExportTable
    {
        autoExportID,
        exportEvent,
        cardtypeID,
        mappingID,
        oldDataJSON,
        newDataJSON,
        exportStatus,
        customerID
    }

    public enum AutoNumTrigger
    {
        INSERT,
        PRINT,
        CODE,
        PRODUCTION,
    }
}
