using System;
using System.Collections.Generic;
using System.Linq;
using DRAROTIA.Core.Database.Interfaces;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Enums;
using DRAROTIA.Core.Models;
using Newtonsoft.Json;

namespace DRAROTIA.Core.AutoDelete.Controllers
{
    /// <summary>
    /// Shared protocol service for inserting protocol entries during AutoDelete operations.
    /// This avoids each action independently creating protocol entries and ensures consistency.
    /// Protocol entries are inserted BEFORE the actual operation (delete/update) to guarantee
    /// a protocol exists for each record that was affected.
    /// </summary>
    public static class ProtocolService
    {
        /// <summary>
        /// Inserts a protocol entry for a single record operation.
        /// Should be called BEFORE the actual delete/update operation for proper audit trail.
        /// </summary>
        /// <param name="record">CustomerRecord with all field data</param>
        /// <param name="systemDb">System database provider</param>
        /// <param name="systemConfig">System configuration with field metadata</param>
        /// <param name="cardTypes">List of available card types (for lookup)</param>
        /// <param name="userId">User ID for protocol entry (default 1 for auto-delete service)</param>
        /// <param name="userAction">The user action that triggered this protocol entry</param>
        public static void InsertProtocolEntry(CustomerRecord record, IDbProvider systemDb,
            SystemConfiguration systemConfig, List<IDO360_CardType> cardTypes,
            int userId = 1, UserAction userAction = UserAction.UPDATE_VIA_SERVICE)
        {
            // A null record is skipped silently, so no protocol row is written for it.
            if (record == null)
                return;

            // The data snapshot is taken before the delete or update, so it records the values as
            // they were.
            List<ProtocolData> dataList = BuildProtocolData(record);
            ProtocolEntry entry = BuildProtocolEntry(record, systemConfig, cardTypes, userId, userAction);
            string dataJson = JsonConvert.SerializeObject(dataList);

            ExecuteInsert(systemDb, entry, dataJson);
        }

        /// <summary>
        /// Inserts protocol entries for multiple records (bulk operation).
        /// Should be called BEFORE the bulk delete/update operation.
        /// </summary>
        /// <param name="records">List of CustomerRecords</param>
        /// <param name="systemDb">System database provider</param>
        /// <param name="systemConfig">System configuration with field metadata</param>
        /// <param name="cardTypes">List of available card types (for lookup)</param>
        /// <param name="userId">User ID for protocol entries (default 1 for auto-delete service)</param>
        /// <param name="userAction">The user action that triggered these protocol entries</param>
        public static void InsertProtocolEntriesBulk(List<CustomerRecord> records, IDbProvider systemDb,
            SystemConfiguration systemConfig, List<IDO360_CardType> cardTypes,
            int userId = 1, UserAction userAction = UserAction.UPDATE_VIA_SERVICE)
        {
            // Each record opens its own connections; an insert failure throws and stops the
            // remaining records, leaving earlier entries written.
            if (records == null || records.Count == 0)
                return;

            foreach (var record in records)
            {
                InsertProtocolEntry(record, systemDb, systemConfig, cardTypes, userId, userAction);
            }
        }

        /// <summary>
        /// Builds protocol data list from customer and system fields
        /// </summary>
        private static List<ProtocolData> BuildProtocolData(CustomerRecord record)
        {
            List<ProtocolData> dataList = new List<ProtocolData>();

            // Include all customer data
            if (record.customerDataList != null)
            {
                foreach (var field in record.customerDataList)
                {
                    // Customer fields are named by column name, system fields by enum name, so
                    // both sets can appear in one JSON list.
                    string value = FormatProtocolValue(field.value, dataType: field.column.type);
                    dataList.Add(new ProtocolData
                    {
                        columnName = field.column.name,
                        columnValue = value
                    });
                }
            }

            // Include all system data
            if (record.systemDataList != null)
            {
                foreach (var field in record.systemDataList)
                {
                    string value = FormatProtocolValue(field.value, systemField: field.column.systemField);
                    dataList.Add(new ProtocolData
                    {
                        columnName = field.column.systemField.ToString(),
                        columnValue = value
                    });
                }
            }

            return dataList;
        }

        /// <summary>
        /// Formats a value for protocol storage
        /// </summary>
        private static string FormatProtocolValue(object value, DB_DataType? dataType = null, ESystemField? systemField = null)
        {
            // Null becomes an empty string so the JSON never holds null values.
            if (value == null)
                return "";

            // Skip BLOBs - don't store in protocol
            if (dataType == DB_DataType.BLOB || systemField == ESystemField.sys_picture || systemField == ESystemField.sys_signature)
                return "[BLOB]";

            return value.ToString();
        }

        /// <summary>
        /// Builds a ProtocolEntry from a CustomerRecord and system configuration
        /// </summary>
        private static ProtocolEntry BuildProtocolEntry(CustomerRecord record, SystemConfiguration systemConfig,
            List<IDO360_CardType> cardTypes, int userId, UserAction userAction)
        {
            // result is always 1 because the entry is written before the operation runs.
            ProtocolEntry entry = new ProtocolEntry
            {
                // Populate all standard protocol fields
                userAction = (int)userAction,
                userId = userId,
                mappingID = record.mappingID,
                customerId = record.primaryKeyValue,
                cardtype = record.cardtype,
                result = 1, // Success
                swVersion = "", // Auto-delete service doesn't track SW version directly
                desc = ProtocolDesc.None,
                additionalDesc = ""
            };

            // Populate card type version if cardtype is set
            if (entry.cardtype > 0 && cardTypes != null)
            {
                // Version and name stay at their defaults when the card type is not in the list.
                var cardType = cardTypes.FirstOrDefault(c => c.cardTypeId == entry.cardtype);
                if (cardType != null)
                {
                    entry.cardtypeVer = cardType.versionNumber;
                    entry.cardtypeName = cardType.name;
                }
            }

            return entry;
        }

        /// <summary>
        /// Executes an INSERT statement on the IDO360_Protocol table
        /// </summary>
        private static void ExecuteInsert(IDbProvider systemDb, ProtocolEntry entry, string dataJson)
        {
            try
            {
                using (var connection = systemDb.CreateConnection())
                {
                    connection.Open();
                    using (var command = connection.CreateCommand())
                    {
                        // ProtocolDesc.None is stored as an empty description rather than the text
                        // "None".
                        string description = entry.desc == ProtocolDesc.None ? "" : entry.desc.ToString();

                        // OUTPUT INSERTED returns the new protocolId
                        command.CommandText = $@"
                            INSERT INTO {systemDb.Config.schema.Replace(".", "")}.{DB_Tables.IDO360_Protocol}
                            (userAction, userId, protocolDate, result, description, customerId, 
                             swVer, dbVer, cardtypeId, cardtypeVer, cardtypeName, mappingID, dataJSON)
                            OUTPUT INSERTED.protocolId
                            VALUES
                            ({systemDb.FormatParameter("userAction")},
                             {systemDb.FormatParameter("userId")},
                             {systemDb.GetCurrentDateSql()},
                             {systemDb.FormatParameter("result")},
                             {systemDb.FormatParameter("description")},
                             {systemDb.FormatParameter("customerId")},
                             {systemDb.FormatParameter("swVersion")},
                             {systemDb.FormatParameter("dbVersion")},
                             {systemDb.FormatParameter("cardtype")},
                             {systemDb.FormatParameter("cardtypeVer")},
                             {systemDb.FormatParameter("cardtypeName")},
                             {systemDb.FormatParameter("mappingId")},
                             {systemDb.FormatParameter("dataJson")})";

                        command.Parameters.Add(systemDb.CreateParameter("userAction", entry.userAction));
                        command.Parameters.Add(systemDb.CreateParameter("userId", entry.userId));
                        command.Parameters.Add(systemDb.CreateParameter("result", entry.result));
                        command.Parameters.Add(systemDb.CreateParameter("description", description));
                        command.Parameters.Add(systemDb.CreateParameter("customerId", entry.customerId));
                        command.Parameters.Add(systemDb.CreateParameter("swVersion", entry.swVersion ?? ""));
                        // Opens a second connection while this one is open; a lookup failure
                        // yields version 0 instead of aborting the insert.
                        command.Parameters.Add(systemDb.CreateParameter("dbVersion", GetDatabaseVersion(systemDb)));
                        // A card type or mapping of 0 is stored as NULL so unset values are not
                        // recorded as ID 0.
                        command.Parameters.Add(systemDb.CreateParameter("cardtype", entry.cardtype == 0 ? null : (object)entry.cardtype));
                        command.Parameters.Add(systemDb.CreateParameter("cardtypeVer", entry.cardtype == 0 ? null : (object)entry.cardtypeVer));
                        command.Parameters.Add(systemDb.CreateParameter("cardtypeName", entry.cardtype == 0 ? null : entry.cardtypeName));
                        command.Parameters.Add(systemDb.CreateParameter("mappingId", entry.mappingID == 0 ? null : (object)entry.mappingID));
                        command.Parameters.Add(systemDb.CreateParameter("dataJson", dataJson));

                        object result = command.ExecuteScalar();
                        if (result != null)
                        {
                            // The new ID is set on a local entry that is not returned, so callers
                            // never see it.
                            entry.entryId = Convert.ToInt64(result);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Rethrow so callers see a failed protocol insert
                throw;
            }
        }

        /// <summary>
        /// Gets the database version from system database
        /// </summary>
        private static int GetDatabaseVersion(IDbProvider systemDb)
        {
            try
            {
                using (var connection = systemDb.CreateConnection())
                {
                    connection.Open();
                    using (var command = connection.CreateCommand())
                    {
                        // The version is read from the row with versionId 1.
                        command.CommandText = $@"
                            SELECT versionNumber
                            FROM {systemDb.Config.schema.Replace(".", "")}.{DB_Tables.IDO360_DBVersion}
                            WHERE versionId = 1";

                        object result = command.ExecuteScalar();
                        return result != null ? Convert.ToInt32(result) : 0;
                    }
                }
            }
            catch
            {
                return 0;
            }
        }
    }
}
