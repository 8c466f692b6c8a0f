/*
 * Holds one protocol row as ProtocolService builds it from a customer record before inserting it.
 * Zero in cardtype or mappingID means unset and is written as NULL, which also nulls the card type
 * version and name.
 */
using System.Numerics;

namespace DRAROTIA.Core.Database.Models
{
    /// <summary>
    /// One row of the customer protocol.
    /// </summary>
    public class ProtocolEntry
    {
        /// <summary>
        /// Filled after the insert from the returned protocolId, read through Convert.ToInt64 and
        /// widened to BigInteger.
        /// </summary>
        public BigInteger entryId { get; set; }
        /// <summary>
        /// Holds a UserAction cast to int, so its meaning depends on member order.
        /// </summary>
        public int userAction { get; set; }
        public int userId { get; set; }
        public int mappingID { get; set; }
        public string customerId { get; set; }
        public int cardtype { get; set; }
        public int cardtypeVer { get; set; }
        public string cardtypeName { get; set; }
        public int result { get; set; }
        public string swVersion { get; set; }
        /// <summary>
        /// None is written as an empty description; any other member is stored by its name.
        /// </summary>
        public ProtocolDesc desc { get; set; }
        public string additionalDesc { get; set; }
    }

    public enum ProtocolDesc
    {
        Login_OK,
        Login_FAIL,
        Print_OK,
        Print_FAIL,
        Coding_OK,
        Coding_FAIL,
        User_Settings,
        Autonum,
        Online_Picture_Service,
        Online_Wallet_Service,
        None,
        OK,
        walletDelete,
        manualUpdateRecord,
        recipe_changed,
        virtual_image_saved,
        customer_image
    }

    /// <summary>
    /// Stored by ordinal, so new members belong at the end or existing stored numbers change
    /// meaning.
    /// </summary>
    public enum UserAction
    {
        UNKNOWN,
        LOGIN,
        LOGOUT,
        USER_SETTINGS,
        CARDTYPE_SETTINGS,
        DB_SETTINGS,
        HARDWARE_SETTINGS,
        CODING_SETTINGS,
        SYSTEM_SETTINGS,
        CREATE_CARDTYPE,
        EDIT_CARDTYPE,
        DELETE_CARDTYPE,
        CREATE,
        EDIT,
        CHANGE_CARDTYPE,
        DELETE,
        PRINT,
        CODE,
        USER_CREATE,
        USER_UPDATE,
        USER_DELETE,
        AUTONUM_PRINT_FAIL,
        AUTONUM_CODE_FAIL,
        ONLINE_PICTURE,
        ONLINE_PICTURE_EXTRA,
        AUTONUM_PRINT,
        AUTONUM_CODE,
        EXT_IMG_INSERT,
        PRINT_REPORT,
        WALLET_SENDORUPDATE,
        WALLET_DELETE,
        CREATE_VIA_SERVICE,
        UPDATE_VIA_SERVICE,
        Start,
        ManualID,
        AutoNumProduction,
        ReAutoNum,
        ScriptButtonExecute,
        ScriptButtonSettings,
        AUTODELETE_IMG,
        AUTODELETE_RECORD
    }
}
