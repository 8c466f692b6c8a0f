namespace DRAROTIA.Core.Enums
{
    /// <summary>
    /// Sys_ prefix keeps these system fields apart from customer column names; order matches
    /// RequiredCustomerFields without its first member.
    /// </summary>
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
    }
}
