using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Enums;
using DRAROTIA.Core.Models;

namespace DRAROTIA.Core.AutoDelete.Controllers
{
    /// <summary>
    /// Utility class for mapping field values between SystemDBData and CustomerDBData
    /// based on field mappings configured in cardtype designer
    /// </summary>
    public static class FieldMappingUtility
    {
        /// <summary>
        /// Maps values from CustomerDBData to corresponding SystemDBData fields where mapping exists
        /// </summary>
        /// <param name="record">CustomerRecord containing both CustomerDBData and SystemDBData collections</param>
        /// <param name="cardTypes">List of available card types for lookup (optional)</param>
        /// <param name="users">List of available users for lookup (optional)</param>
        public static void MapCustomerValuesToSystem(CustomerRecord record, List<IDO360_CardType> cardTypes = null, List<IDO360_User> users = null)
        {
            // A record with no system fields is left untouched; customer fields without a mapping
            // are never read.
            if (record?.systemDataList == null || record.systemDataList.Count == 0)
                return;

            // Iterate through all system fields
            foreach (var systemData in record.systemDataList)
            {
                // Check if this system field has a mapped customer field
                if (string.IsNullOrEmpty(systemData.column?.configuration?.mapToColumn))
                    continue;

                // Find corresponding customer field
                var customerData = record.customerDataList?.FirstOrDefault(c =>
                    c?.column?.name.Equals(systemData.column.configuration.mapToColumn, StringComparison.OrdinalIgnoreCase) == true);

                // A mapping whose customer column is absent leaves the system field at its current
                // value rather than clearing it.
                if (customerData == null)
                    continue;

                // Map based on system field type
                MapFieldValue(systemData, customerData, cardTypes, users, record);
            }
        }

        /// <summary>
        /// Applies data type conversion based on system field type
        /// </summary>
        private static void MapFieldValue(SystemDBData systemData, CustomerDBData customerData,
            List<IDO360_CardType> cardTypes, List<IDO360_User> users, CustomerRecord record)
        {
            // Any exception from a field-specific mapper is swallowed so one bad field never stops
            // the remaining fields of the record.
            try
            {
                // The system field kind, not the customer column type, selects the conversion.
                switch (systemData.column.systemField)
                {
                    // Integer fields - copy as-is
                    case ESystemField.sys_printCounter:
                        MapIntegerField(systemData, customerData);
                        break;

                    // Big integer primary key field - preserve as BigInteger for MySQL bigint support
                    case ESystemField.sys_cardId:
                        MapBigIntegerField(systemData, customerData);
                        break;

                    // CardType - convert from name to ID
                    case ESystemField.sys_cardType:
                        MapCardTypeField(systemData, customerData, cardTypes, record);
                        break;

                    // User fields - convert from username to user ID
                    case ESystemField.sys_createdByUser:
                    case ESystemField.sys_printedByUser:
                    case ESystemField.sys_updatedByUser:
                    case ESystemField.sys_RFIDEncodedByUser:
                        MapUserField(systemData, customerData, users);
                        break;

                    // Blob fields (Picture/Signature) - require special handling
                    case ESystemField.sys_picture:
                    case ESystemField.sys_signature:
                        MapBlobField(systemData, customerData);
                        break;

                    // DateTime fields - may need parsing
                    case ESystemField.sys_createdDate:
                    case ESystemField.sys_printedDate:
                    case ESystemField.sys_walletValidDate:
                    case ESystemField.sys_updatedDate:
                    case ESystemField.sys_PhotoTakenDate:
                    case ESystemField.sys_RFIDEncodingDate:
                        MapDateTimeField(systemData, customerData);
                        break;

                    // Button fields (uid1, uid2) - copy as string
                    case ESystemField.sys_uid1:
                    case ESystemField.sys_uid2:
                        MapStringField(systemData, customerData);
                        break;

                    // Email address - copy as string
                    case ESystemField.sys_emailAddr:
                        MapStringField(systemData, customerData);
                        break;

                    // Default: copy raw value
                    default:
                        MapDefaultField(systemData, customerData);
                        break;
                }
            }
            catch (Exception)
            {
                // Skip fields that fail to map
            }
        }

        #region Field-Specific Mapping Methods

        /// <summary>
        /// Null or unconvertible input becomes 0, so the print counter is never null after mapping;
        /// for example "12" gives 12 and "abc" gives 0.
        /// </summary>
        private static void MapIntegerField(SystemDBData systemData, CustomerDBData customerData)
        {
            if (customerData.value == null)
            {
                systemData.value = 0;
                systemData.displayValue = "0";
                return;
            }

            try
            {
                // Convert.ToInt32 rounds fractional values to even, so 2.5 becomes 2, and values
                // past Int32 range throw and fall back to 0.
                int intValue = Convert.ToInt32(customerData.value);
                systemData.value = intValue;
                systemData.displayValue = intValue.ToString();
            }
            catch
            {
                systemData.value = 0;
                systemData.displayValue = "0";
            }
        }

        /// <summary>
        /// Unlike the integer mapper, null and unparsable input leave the card ID null with an
        /// empty display value, never 0.
        /// </summary>
        private static void MapBigIntegerField(SystemDBData systemData, CustomerDBData customerData)
        {
            if (customerData.value == null)
            {
                systemData.value = null;
                systemData.displayValue = "";
                return;
            }

            try
            {
                // Parse directly from string to preserve the full BigInteger range
                BigInteger parsed = BigInteger.Parse(customerData.value.ToString());
                systemData.value = parsed;
                systemData.displayValue = parsed.ToString();
            }
            catch
            {
                systemData.value = null;
                systemData.displayValue = "";
            }
        }

        /// <summary>
        /// Also sets record.cardtype, which the reverse mapping and the protocol entry read, so
        /// this mapper must run before either of them.
        /// </summary>
        private static void MapCardTypeField(SystemDBData systemData, CustomerDBData customerData,
            List<IDO360_CardType> cardTypes, CustomerRecord record)
        {
            // Without a card type list no name or ID can be checked, so the field is reset even
            // when the customer holds a value.
            if (customerData.value == null || cardTypes == null || cardTypes.Count == 0)
            {
                systemData.value = 0;
                systemData.displayValue = "";
                record.cardtype = 0;
                return;
            }

            // Initialize as no card type
            systemData.value = 0;
            // Reset first so every path that fails to match leaves value 0, empty display and
            // record.cardtype 0.
            systemData.displayValue = "";
            record.cardtype = 0;

            int cardTypeId = 0;

            // Try to parse as card type name first (most common case)
            if (customerData.value is string cardTypeName)
            {
                // A name matches case-insensitively; the first card type with that name wins if
                // names repeat.
                var matchedCardType = cardTypes.FirstOrDefault(c =>
                    c.name.Equals(cardTypeName, StringComparison.OrdinalIgnoreCase));

                if (matchedCardType != null)
                {
                    cardTypeId = matchedCardType.cardTypeId;
                }
            }
            else
            {
                // Try to parse as direct ID
                try
                {
                    // A non-string value is taken as an ID but is still only accepted if it exists
                    // in cardTypes below.
                    cardTypeId = Convert.ToInt32(customerData.value);
                }
                catch
                {
                    // Not a valid ID either
                }
            }

            // Look up the card type by ID if we found a valid ID
            if (cardTypeId > 0)
            {
                // Both the name path and the ID path end here, so an ID is accepted only when it
                // is in the list; for example 7 with no card type 7 leaves 0.
                var matchedCardType = cardTypes.FirstOrDefault(c => c.cardTypeId == cardTypeId);
                if (matchedCardType != null)
                {
                    systemData.value = matchedCardType.cardTypeId;
                    systemData.displayValue = matchedCardType.name;
                    record.cardtype = matchedCardType.cardTypeId;
                }
            }
        }

        /// <summary>
        /// Like the card type mapper, a username or numeric ID is accepted only if it resolves to a
        /// listed user; otherwise value is null, not 0.
        /// </summary>
        private static void MapUserField(SystemDBData systemData, CustomerDBData customerData, List<IDO360_User> users)
        {
            if (customerData.value == null || users == null || users.Count == 0)
            {
                systemData.value = null;
                systemData.displayValue = "";
                return;
            }

            int userId = 0;

            // Try to parse as username first (most common case)
            if (customerData.value is string userName)
            {
                // A username matches case-insensitively and the first match wins.
                var matchedUser = users.FirstOrDefault(u =>
                    u.userName.Equals(userName, StringComparison.OrdinalIgnoreCase));

                if (matchedUser != null)
                {
                    userId = matchedUser.userId;
                }
            }
            else
            {
                // Try to parse as direct ID
                try
                {
                    userId = Convert.ToInt32(customerData.value);
                }
                catch
                {
                    // Not a valid ID either
                }
            }

            // Look up the user by ID if we found a valid ID
            if (userId > 0)
            {
                var matchedUser = users.FirstOrDefault(u => u.userId == userId);
                if (matchedUser != null)
                {
                    systemData.value = matchedUser.userId;
                    systemData.displayValue = matchedUser.userName;
                }
                else
                {
                    // User ID not found
                    systemData.value = null;
                    systemData.displayValue = "";
                }
            }
            else
            {
                // Could not find user
                systemData.value = null;
                systemData.displayValue = "";
            }
        }

        /// <summary>
        /// A BLOB customer column is copied as is; any other column type is read as Base64 text.
        /// </summary>
        private static void MapBlobField(SystemDBData systemData, CustomerDBData customerData)
        {
            if (customerData.value == null)
            {
                systemData.value = null;
                systemData.displayValue = "";
                return;
            }

            // Handle both byte[] (BLOB from customer DB) and string (Base64)
            if (customerData.column.type == DB_DataType.BLOB)
            {
                // Customer DB has BLOB, system has BLOB
                systemData.value = customerData.value;
                // For display, convert to base64 string
                try
                {
                    // The cast throws if a BLOB column holds something other than byte[]; the raw
                    // value is still kept and only the display is blanked.
                    systemData.displayValue = Convert.ToBase64String((byte[])customerData.value);
                }
                catch
                {
                    systemData.displayValue = "";
                }
            }
            else
            {
                // Customer DB has Base64 string, system expects BLOB
                string stringValue = customerData.value.ToString();
                // The display keeps the original text even when decoding fails and value becomes
                // null.
                systemData.displayValue = stringValue;

                try
                {
                    // Convert Base64 to byte array
                    systemData.value = string.IsNullOrEmpty(stringValue) ? null : Convert.FromBase64String(stringValue);
                }
                catch
                {
                    systemData.value = null;
                }
            }
        }

        /// <summary>
        /// A DATETIME column is copied as is; any other column type is parsed from its text.
        /// </summary>
        private static void MapDateTimeField(SystemDBData systemData, CustomerDBData customerData)
        {
            if (customerData.value == null)
            {
                systemData.value = null;
                systemData.displayValue = "";
                return;
            }

            // Handle both DateTime and string
            if (customerData.column.type == DB_DataType.DATETIME)
            {
                // Customer DB has DateTime, system has DateTime
                systemData.value = customerData.value;
                try
                {
                    // ToString and Parse use the current culture, so the same text can map
                    // differently on machines with other regional settings.
                    systemData.displayValue = ((DateTime)customerData.value).ToString();
                }
                catch
                {
                    systemData.displayValue = "";
                }
            }
            else
            {
                // Customer DB has string, system expects DateTime
                string stringValue = customerData.value.ToString();
                systemData.displayValue = stringValue;

                try
                {
                    // The cast to object lets the conditional mix null and DateTime.
                    systemData.value = string.IsNullOrEmpty(stringValue) ? null : (object)DateTime.Parse(stringValue);
                }
                catch
                {
                    systemData.value = null;
                }
            }
        }

        /// <summary>
        /// Any non-null value is stored as its ToString text in both value and display.
        /// </summary>
        private static void MapStringField(SystemDBData systemData, CustomerDBData customerData)
        {
            if (customerData.value == null)
            {
                systemData.value = null;
                systemData.displayValue = "";
                return;
            }

            string stringValue = customerData.value.ToString();
            systemData.value = stringValue;
            systemData.displayValue = stringValue;
        }

        /// <summary>
        /// No conversion: the raw customer object is kept, and null gives an empty display.
        /// </summary>
        private static void MapDefaultField(SystemDBData systemData, CustomerDBData customerData)
        {
            systemData.value = customerData.value;
            systemData.displayValue = customerData.value?.ToString() ?? "";
        }

        #endregion

        /// <summary>
        /// Maps values from SystemDBData back to CustomerDBData (reverse mapping)
        /// Useful for preserving mapped customer fields when updating system records
        /// </summary>
        /// <param name="record">CustomerRecord containing both collections</param>
        public static void MapSystemValuesToCustomer(CustomerRecord record)
        {
            // Reverse of MapCustomerValuesToSystem using the same mapping lookup; system fields
            // are never changed here.
            if (record?.systemDataList == null || record.systemDataList.Count == 0)
                return;

            foreach (var systemData in record.systemDataList)
            {
                if (string.IsNullOrEmpty(systemData.column?.configuration?.mapToColumn))
                    continue;

                var customerData = record.customerDataList?.FirstOrDefault(c =>
                    c?.column?.name.Equals(systemData.column.configuration.mapToColumn, StringComparison.OrdinalIgnoreCase) == true);

                if (customerData == null)
                    continue;

                // Reverse map based on system field type
                try
                {
                    // Unlike the forward direction, non-matching column types receive displayValue
                    // text rather than a parsed value.
                    switch (systemData.column.systemField)
                    {
                        // Integer fields
                        case ESystemField.sys_printCounter:
                            MapReverseIntegerField(systemData, customerData);
                            break;

                        // Big integer primary key field
                        case ESystemField.sys_cardId:
                            MapReverseBigIntegerField(systemData, customerData);
                            break;

                        // CardType - convert from ID to name
                        case ESystemField.sys_cardType:
                            MapReverseCardTypeField(systemData, customerData, record);
                            break;

                        // User fields - convert from user ID to username
                        case ESystemField.sys_createdByUser:
                        case ESystemField.sys_printedByUser:
                        case ESystemField.sys_updatedByUser:
                        case ESystemField.sys_RFIDEncodedByUser:
                            MapReverseUserField(systemData, customerData);
                            break;

                        // Blob fields
                        case ESystemField.sys_picture:
                        case ESystemField.sys_signature:
                            MapReverseBlobField(systemData, customerData);
                            break;

                        // DateTime fields
                        case ESystemField.sys_createdDate:
                        case ESystemField.sys_printedDate:
                        case ESystemField.sys_walletValidDate:
                        case ESystemField.sys_updatedDate:
                        case ESystemField.sys_PhotoTakenDate:
                        case ESystemField.sys_RFIDEncodingDate:
                            MapReverseDateTimeField(systemData, customerData);
                            break;

                        // Button fields (uid1, uid2) and email (string types)
                        case ESystemField.sys_uid1:
                        case ESystemField.sys_uid2:
                        case ESystemField.sys_emailAddr:
                            MapReverseStringField(systemData, customerData);
                            break;

                        // Default: copy raw value
                        default:
                            MapReverseDefaultField(systemData, customerData);
                            break;
                    }
                }
                catch (Exception)
                {
                    // Skip fields that fail to map
                }
            }
        }

        #region Reverse Field-Specific Mapping Methods

        /// <summary>
        /// An INT column gets the stored integer; other columns get its display text, for example
        /// "12".
        /// </summary>
        private static void MapReverseIntegerField(SystemDBData systemData, CustomerDBData customerData)
        {
            if (systemData.value == null)
            {
                customerData.value = null;
                return;
            }
            if (customerData.column.type == DB_DataType.INT)
            {
                customerData.value = systemData.value;
                return;
            }
            customerData.value = systemData.displayValue;
        }

        /// <summary>
        /// INT columns also receive the BigInteger object as is, so the writer must handle values
        /// beyond Int32.
        /// </summary>
        private static void MapReverseBigIntegerField(SystemDBData systemData, CustomerDBData customerData)
        {
            // Preserve BigInteger when customer column is INT or BIGINT
            if (systemData.value == null)
            {
                customerData.value = null;
                return;
            }
            if (customerData.column.type == DB_DataType.INT || customerData.column.type == DB_DataType.BIGINT)
            {
                customerData.value = systemData.value;
                return;
            }
            customerData.value = systemData.value.ToString();
        }

        /// <summary>
        /// Reads record.cardtype, not systemData.value, so it depends on the forward mapping having
        /// set both in step.
        /// </summary>
        private static void MapReverseCardTypeField(SystemDBData systemData, CustomerDBData customerData, CustomerRecord record)
        {
            // Numeric customer columns receive the record's card type ID, others the card type name
            if (record.cardtype == 0)
            {
                customerData.value = null;
                return;
            }
            // Numeric columns get the ID, for example 3; text columns get the card type name from
            // displayValue.
            if (IsNumericType(customerData.column.type))
            {
                customerData.value = record.cardtype;
                return;
            }
            customerData.value = systemData.displayValue;
        }

        private static void MapReverseUserField(SystemDBData systemData, CustomerDBData customerData)
        {
            if (systemData.value == null)
            {
                customerData.value = null;
                return;
            }
            // Only INT columns get the user ID; BIGINT or TINYINT columns get the username text.
            if (customerData.column.type == DB_DataType.INT)
            {
                customerData.value = systemData.value;
                return;
            }
            customerData.value = systemData.displayValue;
        }

        private static void MapReverseBlobField(SystemDBData systemData, CustomerDBData customerData)
        {
            if (systemData.value == null)
            {
                customerData.value = null;
                return;
            }
            // Non-BLOB columns get the Base64 display text.
            if (customerData.column.type == DB_DataType.BLOB)
            {
                customerData.value = systemData.value;
                return;
            }
            customerData.value = systemData.displayValue;
        }

        private static void MapReverseDateTimeField(SystemDBData systemData, CustomerDBData customerData)
        {
            if (systemData.value == null)
            {
                customerData.value = null;
                return;
            }
            if (customerData.column.type == DB_DataType.DATETIME)
            {
                customerData.value = systemData.value;
                return;
            }
            customerData.value = systemData.displayValue;
        }

        private static void MapReverseStringField(SystemDBData systemData, CustomerDBData customerData)
        {
            // Null system values give null, never an empty string.
            customerData.value = systemData.value != null ? systemData.displayValue : null;
        }

        private static void MapReverseDefaultField(SystemDBData systemData, CustomerDBData customerData)
        {
            customerData.value = systemData.value != null ? systemData.displayValue : null;
        }

        #endregion

        /// <summary>
        /// Checks whether a DB column type is a numeric integer kind (used when routing card type ID back to Customer DB).
        /// </summary>
        private static bool IsNumericType(DB_DataType type)
        {
            // Used only to decide whether a card type goes back as ID or name.
            switch (type)
            {
                case DB_DataType.INT:
                case DB_DataType.BIGINT:
                case DB_DataType.TINYINT:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Applies field mappings to multiple records efficiently
        /// </summary>
        /// <param name="records">List of CustomerRecord objects</param>
        /// <param name="cardTypes">List of available card types for lookup (optional)</param>
        /// <param name="users">List of available users for lookup (optional)</param>
        public static void MapCustomerValuesToSystemBulk(List<CustomerRecord> records, List<IDO360_CardType> cardTypes = null, List<IDO360_User> users = null)
        {
            // Each record is mapped independently with the same lookup lists; a failing field in
            // one record does not affect others.
            if (records == null || records.Count == 0)
                return;

            foreach (var record in records)
            {
                MapCustomerValuesToSystem(record, cardTypes, users);
            }
        }

        /// <summary>
        /// Reverse maps multiple records efficiently
        /// </summary>
        public static void MapSystemValuesToCustomerBulk(List<CustomerRecord> records)
        {
            if (records == null || records.Count == 0)
                return;

            foreach (var record in records)
            {
                MapSystemValuesToCustomer(record);
            }
        }
    }
}
