/*
 * Finds the customer IDs an auto-delete rule applies to: those whose date column is older than the
 * rule's DeleteAfterDays. GetAffectedIds chooses the path from the column name. A name starting
 * with sys_ (any case) is read from the customer table reference in the system database. Any other
 * name is read from the configured customer table in the customer database, and the keys found
 * there are then narrowed to those that also have a reference row. Both paths return
 * reference-table customerIDs limited to systemConfig.activeTableID, and nothing is changed here.
 */
using DRAROTIA.Core.AutoDelete.Interfaces;
using DRAROTIA.Core.AutoDelete.Models;
using DRAROTIA.Core.Database.Interfaces;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Enums;
using DRAROTIA.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAROTIA.Core.AutoDelete.Controllers
{
    public class AutoDeleteQueryService : IAutoDeleteQueryService
    {
        /// <summary>
        /// Validates the arguments and dispatches by prefix. customerDb is checked only on the
        /// customer path, so it may be null when the date column is a sys_ column. rule.DateColumn
        /// itself is not checked, and a null value throws a NullReferenceException from StartsWith.
        /// </summary>
        public IEnumerable<string> GetAffectedIds(
            AutoDeleteRule rule,
            SystemConfiguration systemConfig,
            IDbProvider systemDb,
            IDbProvider customerDb)
        {
            if (rule == null) throw new ArgumentNullException(nameof(rule));
            if (systemConfig == null) throw new ArgumentNullException(nameof(systemConfig));
            if (systemDb == null) throw new ArgumentNullException(nameof(systemDb));

            // DateColumn beginnt mit Prefix "sys_" → liegt in der CustomerTableReference
            if (rule.DateColumn.StartsWith("sys_", StringComparison.OrdinalIgnoreCase))
            {
                return GetIdsFromSystemTable(rule, systemConfig, systemDb);
            }
            else
            {
                if (customerDb == null)
                    throw new ArgumentNullException(nameof(customerDb), "CustomerDb darf nicht null sein wenn DateColumn eine Kundenspalte ist.");

                return GetIdsFromCustomerTable(rule, systemConfig, systemDb, customerDb);
            }
        }

        // ----------------------------------------------------------------
        // Fall A: DateColumn liegt in der CustomerTableReference
        // z.B. sys_updatedDate
        // ----------------------------------------------------------------
        private IEnumerable<string> GetIdsFromSystemTable(
            AutoDeleteRule rule,
            SystemConfiguration systemConfig,
            IDbProvider systemDb)
        {
            // Reads only the reference table. Its date columns are addressed without the sys_
            // prefix, so the rule's column name is stripped before use.
            var ids = new List<string>();

            try
            {
                using (var conn = systemDb.CreateConnection())
                {
                    conn.Open();
                    using (var cmd = conn.CreateCommand())
                    {
                        // DateColumn ohne "sys_" Prefix für die WHERE-Bedingung
                        string columnWithoutPrefix = rule.DateColumn.StartsWith("sys_", StringComparison.OrdinalIgnoreCase)
                            ? rule.DateColumn.Substring(4)
                            : rule.DateColumn;

                        // Example: DeleteAfterDays 30 and column sys_updatedDate give WHERE
                        // updatedDate IS NOT NULL AND updatedDate < DATEADD(day, -30, <current
                        // date>) AND mappingID = activeTableID. Rows with a null date never match,
                        // and the current-date expression comes from the provider's
                        // GetCurrentDateSql.
                        cmd.CommandText = $@"
                            SELECT customerID
                            FROM {DB_Tables.IDO360_CustomerTableReference}
                            WHERE {columnWithoutPrefix} IS NOT NULL
                            AND {columnWithoutPrefix} < DATEADD(day, -{rule.DeleteAfterDays}, {systemDb.GetCurrentDateSql()})
                            AND mappingID = {systemConfig.activeTableID}";

                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Null IDs are skipped. GetString expects a text column here,
                                // whereas the customer path converts any value with ToString.
                                if (!reader.IsDBNull(0))
                                    ids.Add(reader.GetString(0));
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return ids;
        }

        // ----------------------------------------------------------------
        // Fall B: DateColumn liegt in der Kundendatenbank
        // ----------------------------------------------------------------
        private IEnumerable<string> GetIdsFromCustomerTable(
            AutoDeleteRule rule,
            SystemConfiguration systemConfig,
            IDbProvider systemDb,
            IDbProvider customerDb)
        {
            // Works in two steps: collect the primary keys of expired rows from the customer
            // table, then keep only those that have a reference row for the active mapping.
            // corePkList is what gets returned, so expired keys without a reference row are
            // dropped.
            var affectedPrimaryKeys = new List<string>();
            var corePkList = new List<string>();

            try
            {
                using (var conn = customerDb.CreateConnection())
                {
                    conn.Open();
                    using (var cmd = conn.CreateCommand())
                    {
                        // The key column and table name come from systemConfig. The age test
                        // matches the system path but uses the customer database's own
                        // current-date expression.
                        cmd.CommandText = $@"
                            SELECT {systemConfig.customerPrimaryKey}
                            FROM {systemConfig.customerTable}
                            WHERE {rule.DateColumn} IS NOT NULL
                            AND {rule.DateColumn} < DATEADD(day, -{rule.DeleteAfterDays}, {customerDb.GetCurrentDateSql()})";

                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Keys are converted with ToString, so a numeric key 42 becomes
                                // "42" and can be compared with customerID.
                                if (!reader.IsDBNull(0))
                                    affectedPrimaryKeys.Add(reader.GetValue(0).ToString());
                            }
                        }
                    }
                }

                // With no expired rows, the second query is skipped and an empty list is returned.
                if (affectedPrimaryKeys.Count == 0)
                    return corePkList;

                using (var conn = systemDb.CreateConnection())
                {
                    conn.Open();
                    using (var cmd = conn.CreateCommand())
                    {
                        // Each key is quoted and its single quotes are doubled. For example, keys
                        // 42 and O'Neil give IN ('42','O''Neil').
                        cmd.CommandText = $@"
                            SELECT customerID
                            FROM {DB_Tables.IDO360_CustomerTableReference}
                            WHERE customerID IN ('{string.Join("','", affectedPrimaryKeys.Select(k => k?.Replace("'", "''")))}')
                            AND mappingID = {systemConfig.activeTableID}";

                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                if (!reader.IsDBNull(0))
                                    corePkList.Add(reader.GetString(0));
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return corePkList;
        }
    }
}
