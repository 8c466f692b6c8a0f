/*
 * Loads customer records by merging two sources: the configured customer fields, read from the
 * customer table by primary key, and the sys_ columns of the customer table reference row for the
 * active mapping, read from the system database together with joined card type and user names.
 * LoadCustomerRecord runs one query per source for one ID, then derives cardtype and sets
 * primaryKeyColumn. LoadBulk runs one IN query per source for all IDs, groups the rows by customer
 * ID into dictionaries, and then builds one record per requested ID. Every query opens and
 * disposes its own connection, and database exceptions reach the caller. GetDisplayValue serves
 * both system paths and depends on the column aliases in their SQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Database.Interfaces;
using DRAROTIA.Core.Models;
using DRAROTIA.Core.Enums;

namespace DRAROTIA.Core.Database.Controllers
{
    /// <summary>
    /// Lädt einen Kundensatz aus der Datenbank in ein CustomerRecord-Objekt.
    ///
    /// LOGIK:
    /// 1. Lade Kundendaten aus dem Kundentabellen-DB
    /// 2. Lade Systemdaten aus IDO360_CustomerTableReference (in System-DB)
    /// </summary>
    public static class CustomerRecordLoader
    {
        /// <summary>
        /// Lädt einen Kunden mit allen Feldwerten aus beiden Datenbanken.
        /// </summary>
        /// <param name="customerId">ID des Kunden</param>
        /// <param name="systemConfig">Systemkonfiguration</param>
        /// <param name="systemDb">System-Datenbank-Provider</param>
        /// <param name="customerDb">Kundendaten-Datenbank-Provider</param>
        /// <param name="allSystemFields">Alle definierten Systemfelder</param>
        /// <param name="allCustomerFields">Alle definierten Kundenfelder</param>
        /// <returns>CustomerRecord mit geladenen Daten</returns>
        public static CustomerRecord LoadCustomerRecord(
            string customerId,
            SystemConfiguration systemConfig,
            IDbProvider systemDb,
            IDbProvider customerDb,
            List<SystemField> allSystemFields,
            List<CustomerField> allCustomerFields)
        {
            // Validierung
            if (string.IsNullOrWhiteSpace(customerId))
                throw new ArgumentException("customerId darf nicht leer sein", nameof(customerId));

            // The record is built before any query. A customer with no matching row still comes
            // back with key, mapping ID and table set, and its data lists stay as CustomerRecord
            // initializes them. systemConfig is read here without a null check.
            var record = new CustomerRecord
            {
                primaryKeyValue = customerId,
                mappingID = systemConfig.activeTableID,
                customerTable = systemConfig.customerTable
            };

            // ============================================
            // SCHRITT 1: KUNDENDATEN LADEN (wo Spalte != Sys)
            // ============================================
            if (customerDb != null && allCustomerFields != null && allCustomerFields.Count > 0)
            {
                // The customer step is skipped when the provider is null or no fields are defined.
                // Step 2 below checks only the field list, not systemDb.
                LoadCustomerFields(record, customerId, systemConfig, customerDb, allCustomerFields);
            }

            // ============================================
            // SCHRITT 2: SYSTEMFELDER LADEN (wo Spalte == Sys)
            // ============================================
            if (allSystemFields != null && allSystemFields.Count > 0)
            {
                // GetCardtype in step 3 runs only after both lists have been filled, so anything
                // it reads from them is already loaded.
                LoadSystemFields(record, customerId, systemConfig, systemDb, allSystemFields);
            }

            // ============================================
            // SCHRITT 3: FOLGEFELDER BERECHNEN
            // ============================================
            record.cardtype = record.GetCardtype();

            // ============================================
            // SCHRITT 4: PRIMARY KEY COLUMN SETZEN
            // ============================================
            record.primaryKeyColumn = systemConfig.customerPrimaryKey;

            // primaryKeyColumn comes from the configuration, not from the query, so it is set even
            // when no row was found.
            return record;
        }

        /// <summary>
        /// Lädt alle Kundenfelder aus der Kundentabelle.
        /// </summary>
        private static void LoadCustomerFields(
            CustomerRecord record,
            string customerId,
            SystemConfiguration systemConfig,
            IDbProvider customerDb,
            List<CustomerField> allCustomerFields)
        {
            // The catch only rethrows with `throw;`, which keeps the original stack trace. Errors
            // from opening the connection, running the query or reading the columns all reach the
            // caller unchanged.
            try
            {
                // The connection and command are disposed when their using blocks end, including
                // when an exception is thrown.
                using (var conn = customerDb.CreateConnection())
                {
                    conn.Open();

                    using (var cmd = conn.CreateCommand())
                    {
                        // Alle Spalten auswählen
                        var columnNames = string.Join(", ", allCustomerFields.Select(f => customerDb.QuoteIdentifier(f.name)));

                        // Column names pass through QuoteIdentifier, but the table name and
                        // primary key name are inserted as they appear in the configuration. Only
                        // the customer ID travels as a parameter.
                        cmd.CommandText = $@"
                            SELECT {columnNames}
                            FROM {systemConfig.customerTable}
                            WHERE {systemConfig.customerPrimaryKey} = {customerDb.FormatParameter("id")}";

                        // The parameter name "id" must match the name given to FormatParameter in
                        // the command text, or the placeholder stays unbound.
                        cmd.Parameters.Add(customerDb.CreateParameter("id", customerId));

                        using (var reader = cmd.ExecuteReader())
                        {
                            // Only the first row is read. With no match the list gets no entries,
                            // and any further rows for a non-unique key are ignored.
                            if (reader.Read())
                            {
                                foreach (var field in allCustomerFields)
                                {
                                    // The reader is indexed by the plain field name, which is how
                                    // the quoted column appears in the result set. DBNull is
                                    // turned into null so that consumers have only one empty value
                                    // to check.
                                    object value = reader[field.name];
                                    if (value == DBNull.Value)
                                        value = null;

                                    // One entry per defined field, in the order of
                                    // allCustomerFields, each paired with its field definition.
                                    record.customerDataList.Add(new CustomerDBData
                                    {
                                        column = field,
                                        value = value
                                    });
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Lädt alle Systemfelder aus IDO360_CustomerTableReference.
        ///
        /// Mit der neuen Single Mapping Table ist das einfach:
        /// Alle Spalten sind bereits konkrete, echte SQL-Spalten - kein Lookup nötig!
        /// </summary>
        private static void LoadSystemFields(
            CustomerRecord record,
            string customerId,
            SystemConfiguration systemConfig,
            IDbProvider systemDb,
            List<SystemField> allSystemFields)
        {
            try
            {
                // The system side uses its own provider and connection, which may point to a
                // different database than the customer table.
                using (var conn = systemDb.CreateConnection())
                {
                    conn.Open();

                    using (var cmd = conn.CreateCommand())
                    {
                        // Single Mapping Table mit direkten SQL-Spalten

                        // STAFFEL 1: Extract column names only (these are sys_XYZ identifiers)
                        var columnNames = allSystemFields
                            .Select(f => f.systemFieldName)  // "sys_cardType", "sys_createdByUser", etc.
                            .ToList();

                        // STAFFEL 2: Build SELECT with QUALIFIED columns to avoid ambiguity
                        var selectClauses = columnNames
                            .Select(c => $"ctr.{c}")
                            .ToList();

                        // For the fields sys_cardType and sys_createdByUser this gives
                        // "ctr.sys_cardType, ctr.sys_createdByUser". The ctr prefix keeps the
                        // names from clashing with columns of the joined tables.
                        var selectClause = string.Join(", ", selectClauses);

                        // LEFT JOINs keep the reference row even when a card type or user ID is
                        // missing or has no match; the joined name then comes back as NULL. The
                        // user table is joined four times under separate aliases, one per role
                        // column. The aliases CardTypeName through RFIDEncodedByUserName are
                        // exactly the names GetDisplayValue reads, so renaming one here requires
                        // the same change there.
                        cmd.CommandText = $@"
                            SELECT 
                              {selectClause},
                              ct.name as CardTypeName,
                              u1.loginName as CreatedByUserName,
                              u2.loginName as PrintedByUserName,
                              u3.loginName as UpdatedByUserName,
                              u4.loginName as RFIDEncodedByUserName
                            FROM {DB_Tables.IDO360_CustomerTableReference} ctr
                            LEFT JOIN {DB_Tables.IDO360_CardType} ct ON ctr.cardType = ct.cardTypeId
                            LEFT JOIN {DB_Tables.IDO360_User} u1 ON ctr.createdByUser = u1.userId
                            LEFT JOIN {DB_Tables.IDO360_User} u2 ON ctr.printedByUser = u2.userId
                            LEFT JOIN {DB_Tables.IDO360_User} u3 ON ctr.updatedByUser = u3.userId
                            LEFT JOIN {DB_Tables.IDO360_User} u4 ON ctr.RFIDEncodedByUser = u4.userId
                            WHERE ctr.customerID = {systemDb.FormatParameter("id")}
                            AND ctr.mappingID = {systemDb.FormatParameter("mappingId")}";

                        // STAFFEL 3: Add parameters
                        cmd.Parameters.Add(systemDb.CreateParameter("id", customerId));
                        // Filtering by both customer ID and activeTableID selects only the
                        // reference row of the active mapping. Other mappings of the same customer
                        // are not loaded.
                        cmd.Parameters.Add(systemDb.CreateParameter("mappingId", systemConfig.activeTableID));

                        // STAFFEL 4: Execute and load
                        using (var reader = cmd.ExecuteReader())
                        {
                            // As with customer fields, only the first matching row is used. With
                            // no row, systemDataList keeps its initial contents.
                            if (reader.Read())
                            {
                                // Load all system fields from the result
                                foreach (var field in allSystemFields)
                                {
                                    // The reader is indexed by the bare column name because the
                                    // result set drops the ctr prefix.
                                    object value = reader[field.systemFieldName];
                                    if (value == DBNull.Value)
                                        value = null;

                                    // Prepare display value (from joined tables)
                                    string displayValue = GetDisplayValue(reader, field);

                                    // displayValue is null for fields without a lookup and "" when
                                    // the lookup found no name. This lets consumers tell "no
                                    // lookup" apart from "no match".
                                    record.systemDataList.Add(new SystemDBData
                                    {
                                        column = field,
                                        value = value,
                                        displayValue = displayValue
                                    });
                                }
                            }
                            // If no rows found, systemDataList remains empty
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Holt Display-Wert für Lookup-Felder (z.B. Card Type Name aus cardTypeId).
        /// </summary>
        private static string GetDisplayValue(IDataReader reader, SystemField field)
        {
            try
            {
                // Only the five fields that reference a card type or a user have a joined name
                // column. Every other field falls through to default.
                switch (field.systemField)
                {
                    case ESystemField.sys_cardType:
                        // For example, if ctr.cardType matches a row named "Gold", this returns
                        // "Gold". If the join found no row, the alias is DBNull and the result is
                        // "".
                        object cardTypeName = reader["CardTypeName"];
                        return cardTypeName != DBNull.Value ? cardTypeName.ToString() : "";

                    case ESystemField.sys_createdByUser:
                        object createdByName = reader["CreatedByUserName"];
                        return createdByName != DBNull.Value ? createdByName.ToString() : "";

                    case ESystemField.sys_printedByUser:
                        object printedByName = reader["PrintedByUserName"];
                        return printedByName != DBNull.Value ? printedByName.ToString() : "";

                    case ESystemField.sys_updatedByUser:
                        object updatedByName = reader["UpdatedByUserName"];
                        return updatedByName != DBNull.Value ? updatedByName.ToString() : "";

                    case ESystemField.sys_RFIDEncodedByUser:
                        object rfidByName = reader["RFIDEncodedByUserName"];
                        return rfidByName != DBNull.Value ? rfidByName.ToString() : "";

                    // null, not "", marks fields that have no display lookup at all.
                    default:
                        return null;
                }
            }
            catch
            {
                // Any exception here, such as a reader without one of the alias columns, yields
                // null rather than aborting the whole load.
                return null;
            }
        }

        /// <summary>
        /// Lädt mehrere Kunden im Bulk (für bessere Performance).
        /// </summary>
        public static List<CustomerRecord> LoadBulk(
            List<string> customerIds,
            SystemConfiguration systemConfig,
            IDbProvider systemDb,
            IDbProvider customerDb,
            List<SystemField> allSystemFields,
            List<CustomerField> allCustomerFields)
        {
            // The result list is created before the guard so that callers always get a list, never
            // null.
            var records = new List<CustomerRecord>();

            // Returning early avoids sending an empty IN () clause, which is not valid SQL, to
            // either database.
            if (customerIds == null || customerIds.Count == 0)
                return records;

            try
            {
                // 1. Lade alle Kundendaten im Bulk
                Dictionary<string, List<CustomerDBData>> customerDataDict = new Dictionary<string, List<CustomerDBData>>();

                // Same skip rule as the single load: without a customer provider or fields, the
                // dictionary stays empty.
                if (customerDb != null && allCustomerFields != null && allCustomerFields.Count > 0)
                {
                    // The returned dictionary replaces the empty one, so lookups below work
                    // whether or not a query ran.
                    customerDataDict = LoadCustomerFieldsBulk(customerIds, systemConfig, customerDb, allCustomerFields);
                }

                // 2. Lade alle Systemdaten im Bulk
                Dictionary<string, List<SystemDBData>> systemDataDict = new Dictionary<string, List<SystemDBData>>();

                // As in the single load, systemDb is not checked here, only the field list.
                if (allSystemFields != null && allSystemFields.Count > 0)
                {
                    // Dictionary keys are the string form of customerID from the database. They
                    // must equal the input IDs exactly to be found below.
                    systemDataDict = LoadSystemFieldsBulk(customerIds, systemConfig, systemDb, allSystemFields);
                }

                // 3. Erstelle CustomerRecords
                foreach (var customerId in customerIds)
                {
                    // Records follow the order of customerIds. An ID without rows keeps the
                    // record's initial lists. A duplicate ID produces a second record that shares
                    // the same list instance from the dictionary.
                    var record = new CustomerRecord
                    {
                        primaryKeyValue = customerId,
                        mappingID = systemConfig.activeTableID,
                        customerTable = systemConfig.customerTable
                    };

                    // Kundendaten
                    if (customerDataDict.ContainsKey(customerId))
                        record.customerDataList = customerDataDict[customerId];

                    // Systemdaten
                    if (systemDataDict.ContainsKey(customerId))
                        record.systemDataList = systemDataDict[customerId];

                    // Folgefelder
                    record.cardtype = record.GetCardtype();
                    // cardtype is derived only after both lists are assigned, as in
                    // LoadCustomerRecord.
                    record.primaryKeyColumn = systemConfig.customerPrimaryKey;

                    records.Add(record);
                }
            }
            catch (Exception)
            {
                // Any failure in either bulk query aborts the whole batch; no partial list is
                // returned.
                throw;
            }

            return records;
        }

        /// <summary>
        /// Lädt Kundendaten im Bulk.
        /// </summary>
        private static Dictionary<string, List<CustomerDBData>> LoadCustomerFieldsBulk(
            List<string> customerIds,
            SystemConfiguration systemConfig,
            IDbProvider customerDb,
            List<CustomerField> allCustomerFields)
        {
            // An ID with no row in the customer table gets no dictionary entry.
            var result = new Dictionary<string, List<CustomerDBData>>();

            try
            {
                using (var conn = customerDb.CreateConnection())
                {
                    conn.Open();

                    using (var cmd = conn.CreateCommand())
                    {
                        // Erstelle IN-Clause mit Parametern (sicher gegen SQL-Injection)
                        var parameterList = new List<string>();

                        // For three IDs this adds parameters id0, id1 and id2 and three matching
                        // placeholders. They are joined into the IN list as "p0,p1,p2" in the
                        // provider's placeholder syntax.
                        for (int i = 0; i < customerIds.Count; i++)
                        {
                            string paramName = $"id{i}";
                            parameterList.Add(customerDb.FormatParameter(paramName));
                            cmd.Parameters.Add(customerDb.CreateParameter(paramName, customerIds[i]));
                        }

                        var parameterString = string.Join(",", parameterList);
                        var columnNames = string.Join(", ", allCustomerFields.Select(f => customerDb.QuoteIdentifier(f.name)));

                        // The key column is selected quoted, while the WHERE clause uses the
                        // configured name as it stands.
                        cmd.CommandText = $@"
                    SELECT {customerDb.QuoteIdentifier(systemConfig.customerPrimaryKey)}, {columnNames}
                    FROM {systemConfig.customerTable}
                    WHERE {systemConfig.customerPrimaryKey} IN ({parameterString})";

                        using (var reader = cmd.ExecuteReader())
                        {
                            // Unlike the single load, every row is read, since each row belongs to
                            // a different customer.
                            while (reader.Read())
                            {
                                // The key column is selected ahead of the customer fields, so it
                                // can be read even when it is not one of them.
                                var customerId = reader[systemConfig.customerPrimaryKey]?.ToString();

                                // DBNull.ToString() gives "", so rows with a NULL key are skipped
                                // by this check.
                                if (!string.IsNullOrEmpty(customerId))
                                {
                                    // Keys use the database's string form. A numeric key 42
                                    // becomes "42", so an input ID "042" would find no entry in
                                    // LoadBulk. The default comparer is case-sensitive.
                                    if (!result.ContainsKey(customerId))
                                        result[customerId] = new List<CustomerDBData>();

                                    // If several rows share one key, the fields of all of them are
                                    // appended to the same list, one block per row.
                                    foreach (var field in allCustomerFields)
                                    {
                                        object value = reader[field.name];
                                        if (value == DBNull.Value)
                                            value = null;

                                        result[customerId].Add(new CustomerDBData
                                        {
                                            column = field,
                                            value = value
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return result;
        }

        /// <summary>
        /// Lädt Systemfelder im Bulk.
        ///
        /// Mit der neuen Single Mapping Table ist das einfach:
        /// Alle Spalten sind bereits konkrete, echte SQL-Spalten - kein Lookup nötig!
        /// </summary>
        private static Dictionary<string, List<SystemDBData>> LoadSystemFieldsBulk(
            List<string> customerIds,
            SystemConfiguration systemConfig,
            IDbProvider systemDb,
            List<SystemField> allSystemFields)
        {
            // As with customer data, only IDs whose reference row matches the active mapping get
            // an entry.
            var result = new Dictionary<string, List<SystemDBData>>();

            try
            {
                using (var conn = systemDb.CreateConnection())
                {
                    conn.Open();

                    using (var cmd = conn.CreateCommand())
                    {
                        // Erstelle IN-Clause mit Parametern (sicher gegen SQL-Injection)
                        var parameterList = new List<string>();

                        // The parameter names id0, id1 and so on repeat those of the customer
                        // query. This is allowed because each command has its own parameter
                        // collection.
                        for (int i = 0; i < customerIds.Count; i++)
                        {
                            string paramName = $"id{i}";
                            parameterList.Add(systemDb.FormatParameter(paramName));
                            cmd.Parameters.Add(systemDb.CreateParameter(paramName, customerIds[i]));
                        }

                        // The same placeholder list is used here as in the customer query, built
                        // from this provider's syntax.
                        var parameterString = string.Join(",", parameterList);

                        // Single Mapping Table mit direkten SQL-Spalten

                        // Extract and build qualified column list
                        var columnNames = allSystemFields
                            .Select(f => f.systemFieldName)
                            .ToList();

                        // Same qualified column list as in LoadSystemFields.
                        var selectClauses = columnNames
                            .Select(c => $"ctr.{c}")
                            .ToList();

                        var selectClause = string.Join(", ", selectClauses);

                        // ctr.customerID is selected first so each row can be assigned to its
                        // customer. The joins and aliases are identical to the single query, which
                        // is why GetDisplayValue works for both.
                        cmd.CommandText = $@"
                    SELECT
                      ctr.customerID, 
                      {selectClause},
                      ct.name as CardTypeName,
                      u1.loginName as CreatedByUserName,
                      u2.loginName as PrintedByUserName,
                      u3.loginName as UpdatedByUserName,
                      u4.loginName as RFIDEncodedByUserName
                    FROM {DB_Tables.IDO360_CustomerTableReference} ctr
                    LEFT JOIN {DB_Tables.IDO360_CardType} ct ON ctr.cardType = ct.cardTypeId
                    LEFT JOIN {DB_Tables.IDO360_User} u1 ON ctr.createdByUser = u1.userId
                    LEFT JOIN {DB_Tables.IDO360_User} u2 ON ctr.printedByUser = u2.userId
                    LEFT JOIN {DB_Tables.IDO360_User} u3 ON ctr.updatedByUser = u3.userId
                    LEFT JOIN {DB_Tables.IDO360_User} u4 ON ctr.RFIDEncodedByUser = u4.userId
                    WHERE ctr.customerID IN ({parameterString})
                    AND ctr.mappingID = {systemDb.FormatParameter("mappingId")}";

                        // Add mappingId parameter only
                        cmd.Parameters.Add(systemDb.CreateParameter("mappingId", systemConfig.activeTableID));

                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // The result column is named customerID without the ctr prefix,
                                // and it is turned into the dictionary key the same way as in the
                                // customer bulk load.
                                var customerId = reader["customerID"]?.ToString();

                                if (!string.IsNullOrEmpty(customerId))
                                {
                                    // The mappingID filter normally leaves one row per customer,
                                    // but a second row would append another block of fields.
                                    if (!result.ContainsKey(customerId))
                                        result[customerId] = new List<SystemDBData>();

                                    // Load all system fields from the result
                                    foreach (var field in allSystemFields)
                                    {
                                        // DBNull values become null, as in the single load.
                                        object value = reader[field.systemFieldName];
                                        if (value == DBNull.Value)
                                            value = null;

                                        // Get display value for foreign key fields
                                        string displayValue = GetDisplayValue(reader, field);

                                        result[customerId].Add(new SystemDBData
                                        {
                                            column = field,
                                            value = value,
                                            displayValue = displayValue
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return result;
        }
    }
}
