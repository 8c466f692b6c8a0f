/*
 * Defines two enums whose members take integer values by position from zero, so id is 0 and
 * requiredFieldName is 3.
 */
namespace SydaNix
{
    public enum RequiredFieldMatch
    {
        id,
        customerFieldName,  
        fieldType,
        requiredFieldName
    }

    /// <summary>
    /// Reordering members here changes their values; RFIDEncodedByUser, last of nineteen, is 18.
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
}
