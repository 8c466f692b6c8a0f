/*
 * Builds and queries SystemField objects, one for each ESystemField value, and moves values
 * between the customer and system parts of a CustomerRecord. GetAllSystemFields creates the fields
 * through CreateFromEnum, which sets each field's name and storage type. AssignConfigurations then
 * attaches ColumnConfiguration objects to those same instances, and GetVisible and the mapping
 * code depend on them. MapCustomerValuesToSystem fills every configured system entry from the
 * customer column named by its mapToColumn, using card type and user lists for lookups. The Set
 * helpers write one system entry directly and throw when it is absent.
 */
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Enums;
using DRAROTIA.Core.Extensions;
using DRAROTIA.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAROTIA.Core.Database.Controllers
{

    /// <summary>
    /// Utility-Klasse für strongly-typed Zugriff auf SystemField Collections
    /// </summary>
    public static class SystemFieldUtility
    {
        /// <summary>
        /// Findet ein SystemField anhand seines Namens
        /// </summary>
        public static SystemField GetByName(System.Collections.Generic.IEnumerable<SystemField> fields, string fieldName)
        {
            // Returns null instead of throwing when there is nothing to search or no name to look
            // for; a blank name such as "  " counts as no name.
            if (fields == null || string.IsNullOrWhiteSpace(fieldName))
                return null;

            // Names made by CreateFromEnum lack "sys_", so "cardId" or "CARDID" finds the field
            // for ESystemField.sys_cardId, but "sys_cardId" does not; when names repeat, the first
            // one wins.
            return fields.FirstOrDefault(f => f.systemFieldName.Equals(fieldName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Findet ein SystemField anhand seines Enum-Wertes
        /// </summary>
        public static SystemField GetByEnum(System.Collections.Generic.IEnumerable<SystemField> fields, ESystemField systemField)
        {
            if (fields == null)
                return null;

            // Compares enum values directly, so the spelling of systemFieldName doesn't matter;
            // the first field with that value is returned, or null when none has it.
            return fields.FirstOrDefault(f => f.systemField == systemField);
        }

        /// <summary>
        /// Lädt alle ColumnConfigurations und weist sie den SystemFields zu
        /// </summary>
        public static void AssignConfigurations(
 System.Collections.Generic.IEnumerable<SystemField> systemFields,
          System.Collections.Generic.IEnumerable<ColumnConfiguration> allConfigs)
        {
            // If either list is null nothing happens, and every field keeps the configuration it
            // already had.
            if (systemFields == null || allConfigs == null)
                return;

            // Changes the SystemField instances passed in rather than returning new ones, so the
            // caller's objects carry the configuration afterwards.
            foreach (var systemField in systemFields)
            {
                // Null fields are skipped here, and null configurations are skipped inside the
                // match below.
                if (systemField == null)
                    continue;

                // Find matching configuration
                var config = allConfigs.FirstOrDefault(c =>
         c != null && c.name.Equals(systemField.systemField.ToString(), StringComparison.OrdinalIgnoreCase));

                // Configurations are matched by the full enum name including "sys_", ignoring
                // case. A configuration named "SYS_CARDID" goes to sys_cardId, while one named
                // "cardId" matches nothing. A field with no match keeps its earlier configuration
                // rather than being cleared, and when several configurations match, the first is
                // used.
                if (config != null)
                {
                    systemField.configuration = config;
                }
            }
        }

        /// <summary>
        /// Filtert SystemFields nach Datentyp
        /// </summary>
        public static System.Collections.Generic.IEnumerable<SystemField> FilterByType(
          System.Collections.Generic.IEnumerable<SystemField> fields,
             DB_DataType dataType)
        {
            // A null source gives an empty sequence, so callers can enumerate the result without
            // checking for null.
            if (fields == null)
                return Enumerable.Empty<SystemField>();

            // The filter is lazy: it runs only when the result is enumerated, so changes made to
            // the source or to field types before then are reflected. Null entries are dropped.
            return fields.Where(f => f != null && f.type == dataType);
        }

        /// <summary>
        /// Holt alle sichtbaren SystemFields (basierend auf configuration.isVisible)
        /// </summary>
        public static System.Collections.Generic.IEnumerable<SystemField> GetVisible(
         System.Collections.Generic.IEnumerable<SystemField> fields)
        {
            // Null input yields an empty sequence rather than null.
            if (fields == null)
                return Enumerable.Empty<SystemField>();

            // A field counts as visible only once it has a configuration with isVisible set.
            // Fields straight from GetAllSystemFields have no configuration, so all of them are
            // excluded until AssignConfigurations has run.
            return fields.Where(f => f != null && f.configuration != null && f.configuration.isVisible);
        }

        /// <summary>
        /// Holt alle SystemFields die als Datum-Felder definiert sind
        /// </summary>
        public static System.Collections.Generic.IEnumerable<SystemField> GetDateColumns(
                 System.Collections.Generic.IEnumerable<SystemField> fields)
        {
            if (fields == null)
                return Enumerable.Empty<SystemField>();

            // Same result as FilterByType with DB_DataType.DATETIME. With types set by
            // CreateFromEnum, these are the six date fields, such as sys_createdDate and
            // sys_printedDate.
            return fields.Where(f => f != null && f.type == DB_DataType.DATETIME);
        }

        /// <summary>
        /// Erstellt eine vollständige Liste aller SystemFields aus dem Enum
        /// </summary>
        public static System.Collections.Generic.List<SystemField> GetAllSystemFields()
        {
            var systemFields = new System.Collections.Generic.List<SystemField>();

            // Enum.GetValues returns the values sorted by their underlying numbers, so the list
            // follows that order with one entry per value.
            foreach (ESystemField enumValue in Enum.GetValues(typeof(ESystemField)))
            {
                var field = CreateFromEnum(enumValue);
                systemFields.Add(field);
            }

            // None of these fields has a configuration yet; run AssignConfigurations before
            // relying on GetVisible or on mapToColumn in MapCustomerValuesToSystem.
            return systemFields;
        }

        /// <summary>
        /// Erstellt ein SystemField aus einem Enum-Wert
        /// </summary>
        public static SystemField CreateFromEnum(ESystemField enumValue)
        {
            // systemFieldName drops "sys_", so sys_emailAddr becomes "emailAddr", and Replace
            // removes every occurrence of "sys_", not only a leading one. localeName keeps the
            // full enum name, the same text AssignConfigurations compares configuration names
            // against.
            return new SystemField
            {
                systemFieldName = enumValue.ToString().Replace("sys_", ""),
                systemField = enumValue,
                localeName = enumValue.ToString(),
                type = GetDataTypeForField(enumValue)
            };
        }

        /// <summary>
        /// Gibt den korrekten DataType für ein SystemField zurück
        /// </summary>
        private static DB_DataType GetDataTypeForField(ESystemField systemField)
        {
            // Each listed enum value gets one storage type. Any value not listed falls to the
            // default and is treated as VARCHAR, the same type sys_uid1 and sys_uid2 get
            // explicitly.
            switch (systemField)
            {
                // BIGINT for the card id; MapCustomerValuesToSystem fills this field with a
                // BigInteger parsed from text rather than with a long.
                case ESystemField.sys_cardId:
                    return DB_DataType.BIGINT;

                // Card type, print counter and the four user references are stored as integer ids.
                case ESystemField.sys_cardType:
                case ESystemField.sys_createdByUser:
                case ESystemField.sys_printedByUser:
                case ESystemField.sys_updatedByUser:
                case ESystemField.sys_printCounter:
                case ESystemField.sys_RFIDEncodedByUser:
                    return DB_DataType.INT;

                // Picture and signature hold raw bytes; their display form elsewhere in this class
                // is Base64 text.
                case ESystemField.sys_picture:
                case ESystemField.sys_signature:
                    return DB_DataType.BLOB;

                case ESystemField.sys_createdDate:
                case ESystemField.sys_printedDate:
                case ESystemField.sys_walletValidDate:
                case ESystemField.sys_updatedDate:
                case ESystemField.sys_PhotoTakenDate:
                case ESystemField.sys_RFIDEncodingDate:
                    return DB_DataType.DATETIME;

                case ESystemField.sys_uid1:
                case ESystemField.sys_uid2:
                    return DB_DataType.VARCHAR;

                // Only the e-mail address uses NVARCHAR, the Unicode text type.
                case ESystemField.sys_emailAddr:
                    return DB_DataType.NVARCHAR;

                default:
                    return DB_DataType.VARCHAR;
            }
        }

        /// <summary>
        /// Copies values from the customer part of a record into its system part. Each system entry
        /// whose configuration names a mapToColumn looks for the customer column with exactly that
        /// name and converts its value into both value and displayValue, as its system field
        /// requires. Entries with no matching customer column keep their current values. Most
        /// conversion failures are caught and replaced by a default for that field, so the rest of
        /// the record is still mapped.
        /// </summary>
        public static void MapCustomerValuesToSystem(
            ref CustomerRecord data,
            List<IDO360_CardType> cardTypes,
            List<IDO360_User> users)
        {

            foreach (var systemDbData in data.systemDataList)
            {
                // Every system entry's column needs a configuration, as supplied by
                // AssignConfigurations. Entries whose mapToColumn is null or empty are skipped and
                // keep their values.
                if (!string.IsNullOrEmpty(systemDbData.column.configuration.mapToColumn))
                {
                    // The system field decides how the customer value is converted; enum values
                    // without a case here are left untouched.
                    switch (systemDbData.column.systemField)
                    {
                        // A missing value counts as 0. Otherwise the value's text goes through
                        // Convert.ToInt32: "12" becomes 12, while "12.5" or "abc" throw a
                        // FormatException that is caught, giving 0 while displayValue keeps the
                        // original text.
                        case ESystemField.sys_printCounter:
                            foreach (var customerDbData in data.customerDataList)
                            {
                                // string.Equals here is ordinal and case-sensitive, so "Counter"
                                // does not match "counter". Only the first matching customer
                                // column is used, because the break below ends the search.
                                if (customerDbData.column.name.Equals(systemDbData.column.configuration.mapToColumn))
                                {
                                    try
                                    {
                                        if (customerDbData.value == null)
                                        {
                                            systemDbData.displayValue = "0";
                                        }
                                        else
                                        {
                                            systemDbData.displayValue = customerDbData.value.ToString();
                                        }

                                        // The inner try keeps parsing apart from reading, so an
                                        // unparsable number still leaves its text in displayValue.
                                        try
                                        {
                                            if (string.IsNullOrEmpty(systemDbData.displayValue))
                                            {
                                                systemDbData.value = 0;
                                            }
                                            else
                                            {
                                                systemDbData.value = Convert.ToInt32(systemDbData.displayValue);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            systemDbData.value = 0;
                                        }
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                }
                            }
                            break;
                        // Card ids are parsed into System.Numerics.BigInteger from the value's
                        // text, so "9007199254740993" keeps every digit. A missing or empty value,
                        // or text such as "12a" that BigInteger.Parse rejects, leaves value null;
                        // for "12a", displayValue still shows the text.
                        case ESystemField.sys_cardId:
                            foreach (var customerDbData in data.customerDataList)
                            {
                                if (customerDbData.column.name.Equals(systemDbData.column.configuration.mapToColumn))
                                {
                                    try
                                    {
                                        if (customerDbData.value == null)
                                        {
                                            systemDbData.displayValue = "";
                                        }
                                        else
                                        {
                                            systemDbData.displayValue = customerDbData.value.ToString();
                                        }

                                        try
                                        {
                                            if (string.IsNullOrEmpty(systemDbData.displayValue))
                                            {
                                                systemDbData.value = null;
                                            }
                                            else
                                            {
                                                systemDbData.value = System.Numerics.BigInteger.Parse(systemDbData.displayValue);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            systemDbData.value = null;
                                        }
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                }
                            }
                            break;
                        // A string value is matched against card type names exactly, including
                        // case. Any other value is converted to int and matched by cardTypeId, and
                        // a failed conversion is swallowed. For example, value 3 with a card type
                        // whose id is 3 and whose name is "Staff" gives value 3, displayValue
                        // "Staff" and data.cardtype 3.
                        case ESystemField.sys_cardType:
                            foreach (var customerDbData in data.customerDataList)
                            {
                                if (customerDbData.column.name.Equals(systemDbData.column.configuration.mapToColumn))
                                {
                                    if (customerDbData.value == null)
                                    {
                                        systemDbData.value = 0;
                                        systemDbData.displayValue = "";
                                        // data.cardtype is the record-level card type id and is
                                        // set together with this system entry in every branch.
                                        data.cardtype = 0;
                                    }
                                    else
                                    {
                                        // All three outputs start at 0 or "" so that a name or id
                                        // with no matching card type leaves the record at card
                                        // type 0.
                                        systemDbData.value = 0;
                                        systemDbData.displayValue = "";
                                        data.cardtype = 0;
                                        if (customerDbData.value is string)
                                        {
                                            foreach (var c in cardTypes)
                                            {
                                                if (c.name.Equals(customerDbData.value as string))
                                                {
                                                    systemDbData.value = c.cardTypeId;
                                                    systemDbData.displayValue = c.name;
                                                    data.cardtype = c.cardTypeId;
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            try
                                            {

                                                // Convert.ToInt32 accepts numeric types such as long
                                                // or decimal. A value too large for an int throws
                                                // and is caught below, leaving the zero defaults in
                                                // place.
                                                int cardTypeId = Convert.ToInt32(customerDbData.value);
                                                foreach (var c in cardTypes)
                                                {
                                                    if (c.cardTypeId == cardTypeId)
                                                    {
                                                        systemDbData.value = c.cardTypeId;
                                                        systemDbData.displayValue = c.name;
                                                        data.cardtype = c.cardTypeId;
                                                        break;
                                                    }
                                                }
                                            }
                                            catch (Exception)
                                            {

                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                            break;
                        // Images are held as byte[] in value and as Base64 text in displayValue. A
                        // BLOB customer column supplies the bytes and the text is derived from
                        // them. Any other column is read as Base64 text and decoded, so "AQID"
                        // becomes the bytes 1, 2, 3, and invalid Base64 leaves value null.
                        case ESystemField.sys_picture:
                        case ESystemField.sys_signature:
                            foreach (var customerDbData in data.customerDataList)
                            {
                                // Unlike the other cases, this loop has no break, so every
                                // customer column with the mapped name is applied in turn and the
                                // last one decides the result.
                                if (customerDbData.column.name.Equals(systemDbData.column.configuration.mapToColumn))
                                {
                                    if (customerDbData.column.type == DB_DataType.BLOB)
                                    {
                                        systemDbData.value = customerDbData.value;
                                        try
                                        {
                                            // If a BLOB value is not a byte[], the cast throws;
                                            // the value has already been copied, but displayValue
                                            // falls back to empty.
                                            systemDbData.displayValue = systemDbData.value != null ? Convert.ToBase64String((byte[])systemDbData.value) : "";
                                        }
                                        catch (Exception)
                                        {
                                            systemDbData.displayValue = "";
                                        }
                                    }
                                    else
                                    {
                                        // A non-string value gives null from the as cast and is
                                        // treated as empty, which makes value null as well.
                                        systemDbData.displayValue = string.IsNullOrEmpty(customerDbData.value as string) ? "" : customerDbData.value as string;
                                        try
                                        {
                                            systemDbData.value = string.IsNullOrEmpty(systemDbData.displayValue) ? null : Convert.FromBase64String(systemDbData.displayValue);
                                        }
                                        catch (Exception)
                                        {
                                            systemDbData.value = null;
                                        }
                                    }
                                }
                            }
                            break;
                        // A missing value clears the entry. Any other value starts as user id 1
                        // shown as "admin", and that stays when no user matches. Strings are
                        // matched against userName exactly; other values are converted to int and
                        // matched against userId.
                        case ESystemField.sys_createdByUser:
                        case ESystemField.sys_printedByUser:
                        case ESystemField.sys_updatedByUser:
                        case ESystemField.sys_RFIDEncodedByUser:
                            foreach (var customerDbData in data.customerDataList)
                            {
                                if (customerDbData.column.name.Equals(systemDbData.column.configuration.mapToColumn))
                                {
                                    if (customerDbData.value == null)
                                    {
                                        systemDbData.value = null;
                                        systemDbData.displayValue = "";
                                    }
                                    else
                                    {
                                        systemDbData.value = 1;
                                        systemDbData.displayValue = "admin";
                                        if (customerDbData.value is string)
                                        {
                                            foreach (var u in users)
                                            {
                                                // UserLoader wraps the names of inactive users in
                                                // brackets, so a stored name "clerk" does not match
                                                // an inactive user listed as "[clerk]" and falls
                                                // back to id 1.
                                                if (u.userName.Equals(customerDbData.value as string))
                                                {
                                                    systemDbData.value = u.userId;
                                                    systemDbData.displayValue = u.userName;
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            try
                                            {

                                                int userId = Convert.ToInt32(customerDbData.value);
                                                foreach (var u in users)
                                                {
                                                    if (u.userId == userId)
                                                    {
                                                        systemDbData.value = u.userId;
                                                        systemDbData.displayValue = u.userName;
                                                        break;
                                                    }
                                                }
                                            }
                                            catch (Exception)
                                            {

                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                            break;
                        // A DATETIME customer column supplies the value directly, and the display
                        // text is DateTime.ToString in the current culture. A value that is not a
                        // DateTime makes the cast throw and leaves displayValue empty.
                        case ESystemField.sys_createdDate:
                        case ESystemField.sys_printedDate:
                        case ESystemField.sys_walletValidDate:
                        case ESystemField.sys_updatedDate:
                        case ESystemField.sys_PhotoTakenDate:
                        case ESystemField.sys_RFIDEncodingDate:
                            foreach (var customerDbData in data.customerDataList)
                            {
                                if (customerDbData.column.name.Equals(systemDbData.column.configuration.mapToColumn))
                                {
                                    if (customerDbData.column.type == DB_DataType.DATETIME)
                                    {
                                        systemDbData.value = customerDbData.value;
                                        try
                                        {
                                            systemDbData.displayValue = systemDbData.value != null ? ((DateTime)systemDbData.value).ToString() : "";
                                        }
                                        catch (Exception)
                                        {
                                            systemDbData.displayValue = "";
                                        }
                                    }
                                    else
                                    {
                                        // Other column types are read as text, and non-strings
                                        // count as empty. DateTime.Parse also depends on the
                                        // current culture, so the same text can parse differently
                                        // under different regional settings; unparsable text
                                        // leaves value null.
                                        systemDbData.displayValue = string.IsNullOrEmpty(customerDbData.value as string) ? "" : customerDbData.value as string;
                                        try
                                        {
                                            if (string.IsNullOrEmpty(systemDbData.displayValue))
                                            {
                                                systemDbData.value = null;
                                            }
                                            else
                                            {
                                                systemDbData.value = DateTime.Parse(systemDbData.displayValue);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            systemDbData.value = null;
                                        }
                                    }
                                    break;
                                }
                            }
                            break;
                        // Only string values are taken over. An empty string or any non-string
                        // value, such as a number, gives displayValue "" and value null; otherwise
                        // both hold the same text.
                        case ESystemField.sys_uid1:
                        case ESystemField.sys_uid2:
                        case ESystemField.sys_emailAddr:
                            foreach (var customerDbData in data.customerDataList)
                            {
                                if (customerDbData.column.name.Equals(systemDbData.column.configuration.mapToColumn))
                                {
                                    try
                                    {
                                        systemDbData.displayValue = string.IsNullOrEmpty(customerDbData.value as string) ? "" : customerDbData.value as string;
                                        try
                                        {
                                            systemDbData.value = string.IsNullOrEmpty(systemDbData.displayValue) ? null : systemDbData.displayValue;
                                        }
                                        catch (Exception)
                                        {
                                            systemDbData.value = null;
                                        }
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                }
                            }
                            break;
                    }
                }
            }
        }

        // ==================== SetSystemX Helper Methodes ====================

        /// <summary>
        /// Setzt einen Datum-Wert in einem CustomerRecord
        /// </summary>
        public static void SetDateField(
          CustomerRecord record,
            ESystemField systemField,
                     DateTime? value)
        {
            // Each Set helper throws ArgumentException when the record or its system list is null.
            // The entry is found by enum value, entries that are null or lack a column never
            // match, and only the first match is updated.
            if (record?.systemDataList == null)
                throw new ArgumentException("systemDataList ist null");

            var field = record.systemDataList.FirstOrDefault(s => s?.column?.systemField == systemField);
            if (field != null)
            {
                field.value = value;
                // A null date clears both parts. The display text is DateTime.ToString in the
                // current culture, the same form MapCustomerValuesToSystem produces for DATETIME
                // columns.
                field.displayValue = value?.ToString() ?? "";
            }
            else
            {
                // A record without the requested system entry is an error here, whereas the
                // mapping method simply skips entries it cannot match.
                throw new InvalidOperationException($"{systemField} Feld nicht gefunden");
            }
        }

        /// <summary>
        /// Setzt einen Benutzer-Wert in einem CustomerRecord
        /// </summary>
        public static void SetUserField(
          CustomerRecord record,
        ESystemField systemField,
              IDO360_User user)
        {
            if (record?.systemDataList == null)
                throw new ArgumentException("systemDataList ist null");

            var field = record.systemDataList.FirstOrDefault(s => s?.column?.systemField == systemField);
            if (field != null)
            {
                // Passing null clears the user reference. Otherwise the id and name are copied
                // from the user, so an inactive user loaded by UserLoader is shown with its
                // bracketed name.
                if (user == null)
                {
                    field.value = null;
                    field.displayValue = "";
                }
                else
                {
                    field.value = user.userId;
                    field.displayValue = user.userName;
                }
            }
            else
            {
                throw new InvalidOperationException($"{systemField} Feld nicht gefunden");
            }
        }

        /// <summary>
        /// Setzt einen Image-Wert (byte[]) in einem CustomerRecord
        /// </summary>
        public static void SetImageField(
                CustomerRecord record,
               ESystemField systemField,
             byte[] imageData = null)
        {
            if (record?.systemDataList == null)
                throw new ArgumentException("systemDataList ist null");

            var field = record.systemDataList.FirstOrDefault(s => s?.column?.systemField == systemField);
            if (field != null)
            {
                // Passing no image clears the field. Otherwise the bytes are stored as given and
                // shown as Base64, the form the picture and signature mapping decodes from
                // non-BLOB columns.
                if (imageData == null)
                {
                    field.value = null;
                    field.displayValue = "";
                }
                else
                {
                    field.value = imageData;
                    try
                    {
                        field.displayValue = Convert.ToBase64String(imageData);
                    }
                    catch
                    {
                        field.displayValue = "";
                    }
                }
            }
            else
            {
                throw new InvalidOperationException($"{systemField} Feld nicht gefunden");
            }
        }

        /// <summary>
        /// Setzt einen String/Numeric-Wert in einem CustomerRecord
        /// Akzeptiert string, int, long, BigInteger, etc.
        /// </summary>
        public static void SetFieldValue(
                 CustomerRecord record,
                  ESystemField systemField,
                  object value,
                  string displayValue = null)
        {
            if (record?.systemDataList == null)
                throw new ArgumentException("systemDataList ist null");

            var field = record.systemDataList.FirstOrDefault(s => s?.column?.systemField == systemField);
            if (field != null)
            {
                // Without a display value the value's text is shown.
                field.value = value;
                // For example, value 42 with no displayValue shows "42", and a null value with no
                // displayValue shows "". An explicit displayValue wins even when value is null.
                field.displayValue = displayValue ?? value?.ToString() ?? "";
            }
            else
            {
                throw new InvalidOperationException($"{systemField} Feld nicht gefunden");
            }
        }

        // ==================== Helper Method ====================

        private static void AddSystemType(ref SystemField field)
        {
            // Uses the same type table as GetDataTypeForField but sets the type in place and has
            // no default: enum values not listed leave field.type unchanged instead of turning it
            // into VARCHAR.
            switch (field.systemField)
            {
                case ESystemField.sys_cardId:
                    field.type = DB_DataType.BIGINT;
                    break;
                case ESystemField.sys_cardType:
                case ESystemField.sys_printCounter:
                    field.type = DB_DataType.INT;
                    break;
                case ESystemField.sys_picture:
                case ESystemField.sys_signature:
                    field.type = DB_DataType.BLOB;
                    break;
                case ESystemField.sys_createdByUser:
                case ESystemField.sys_printedByUser:
                case ESystemField.sys_updatedByUser:
                case ESystemField.sys_RFIDEncodedByUser:
                    field.type = DB_DataType.INT;
                    break;
                case ESystemField.sys_createdDate:
                case ESystemField.sys_printedDate:
                case ESystemField.sys_walletValidDate:
                case ESystemField.sys_updatedDate:
                case ESystemField.sys_PhotoTakenDate:
                case ESystemField.sys_RFIDEncodingDate:
                    field.type = DB_DataType.DATETIME;
                    break;
                case ESystemField.sys_uid1:
                case ESystemField.sys_uid2:
                    field.type = DB_DataType.VARCHAR;
                    break;
                case ESystemField.sys_emailAddr:
                    field.type = DB_DataType.NVARCHAR;
                    break;
            }
        }
    }
}
