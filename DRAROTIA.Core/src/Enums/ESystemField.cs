/*
 * Declares one enum of system field names, numbered in declaration order from sys_cardId at 0;
 * blank lines between groups do not affect numbering.
 */
namespace DRAROTIA.Core.Enums
{
    public enum ESystemField
    {
        sys_cardId,
        sys_cardType,
        sys_picture,

        sys_createdByUser,
        sys_createdDate,

        sys_uid1,
        sys_uid2,

        sys_printedByUser,
        sys_printedDate,

        sys_emailAddr,
        sys_signature,
        sys_walletValidDate,

        sys_updatedDate,
        sys_updatedByUser,

        sys_printCounter,

        sys_PhotoTakenDate,
        sys_RFIDEncodingDate,
        sys_RFIDEncodedByUser,

        sys_thumbnail,
        sys_deletedby,
        sys_deletedTime,
        sys_remarks,
        sys_validfrom,
        sys_validto,
        sys_addinfo,
        sys_onlinePicture,

        /// <summary>
        /// Members from IO_Status to the end use prefixes other than sys_, so a check for sys_ on
        /// ToString output does not match them.
        /// </summary>
        IO_Status,
        ExtPicture_Data,
        ExtPicture_Sig,
        IO_Time,
        IO_Counter,
        IO_ExportDate,
        IO_ExportImgDate,
        IO_Job,
        IO_Job2,
        IO_AlbumId,
        IO_Order,
        IO_Motif,
        CustomerHash,
        CardUpdateRequired,
    }
}
