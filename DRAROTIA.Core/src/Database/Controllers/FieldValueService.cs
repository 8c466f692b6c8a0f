using System;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Database.Interfaces;
using DRAROTIA.Core.Models;
using DRAROTIA.Core.Enums;

namespace DRAROTIA.Core.Database.Controllers
{
    /// <summary>
    /// Service zur Lösung von Feld-Werten.
    /// Löst DefaultValues gemäß ihrer Herkunft auf:
    /// - systemDataList: Systemfelder (sys_*) aus IDO360_CustomerTableReference
    /// - customerDataList: Kundenfelder aus Kundentabelle
    /// </summary>
    public static class FieldValueService
    {
        /// <summary>
        /// Löst den Wert eines Systemfeldes auf.
        /// </summary>
        /// <param name="customerId">Kundennummer</param>
        /// <param name="field">Zu prüfendes Systemfeld</param>
        /// <param name="systemConfig">Systemkonfiguration</param>
        /// <param name="systemDb">System-Datenbank-Provider</param>
        /// <returns>Der Wert des Systemfelds oder null</returns>
        public static object GetValueFromSystemTable(
            string customerId,
            SystemField field,
            SystemConfiguration systemConfig,
            IDbProvider systemDb)
        {
            // Validierung
            if (string.IsNullOrWhiteSpace(customerId) || field == null || systemConfig == null || systemDb == null)
                return null;

            // Errors are not caught here. Only the input checks above return null.
            try
            {
                using (var conn = systemDb.CreateConnection())
                {
                    conn.Open();

                    using (var cmd = conn.CreateCommand())
                    {
                        // The systemFieldName goes into the SQL text as it is; only the ID and the
                        // mapping ID are parameters.
                        cmd.CommandText = $@"
                            SELECT {field.systemFieldName}
                            FROM {DB_Tables.IDO360_CustomerTableReference}
                            WHERE customerID = {systemDb.FormatParameter("id")}
                            AND mappingID = {systemDb.FormatParameter("mappingId")}";

                        cmd.Parameters.Add(systemDb.CreateParameter("id", customerId));
                        cmd.Parameters.Add(systemDb.CreateParameter("mappingId", systemConfig.activeTableID));

                        // ExecuteScalar returns null when no row matches and DBNull for a SQL
                        // NULL. Both cases come back to the caller as null.
                        object result = cmd.ExecuteScalar();
                        return result != DBNull.Value ? result : null;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Löst den Wert eines Kundenfeldes auf.
        /// </summary>
        /// <param name="customerId">Kundennummer</param>
        /// <param name="field">Zu prüfendes Kundenfeld</param>
        /// <param name="systemConfig">Systemkonfiguration</param>
        /// <param name="customerDb">Kunden-Datenbank-Provider</param>
        /// <returns>Der Wert aus der Kundentabelle oder null</returns>
        public static object GetValueFromCustomerTable(
            string customerId,
            SystemField field,
            SystemConfiguration systemConfig,
            IDbProvider customerDb)
        {
            // Validierung
            if (string.IsNullOrWhiteSpace(customerId) || field == null || systemConfig == null || customerDb == null)
                return null;

            // Nur für Mapping-to-Column-Felder
            if (field.configuration?.mapToColumn == null)
                return null;

            try
            {
                using (var conn = customerDb.CreateConnection())
                {
                    conn.Open();

                    using (var cmd = conn.CreateCommand())
                    {
                        // mapToColumn and the configured table and key names are placed into the
                        // query as they are, without QuoteIdentifier.
                        cmd.CommandText = $@"
                            SELECT {field.configuration.mapToColumn}
                            FROM {systemConfig.customerTable}
                            WHERE {systemConfig.customerPrimaryKey} = {customerDb.FormatParameter("id")}";

                        cmd.Parameters.Add(customerDb.CreateParameter("id", customerId));

                        object result = cmd.ExecuteScalar();
                        return result != DBNull.Value ? result : null;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Generische Methode zum Lösen von Feld-Werten.
        /// Unterscheidet zwischen Systemfeldern und Kundenfeldern.
        /// </summary>
        /// <param name="customerId">Kundennummer</param>
        /// <param name="field">Zu prüfendes Feld (SystemField oder CustomerField-Mapping)</param>
        /// <param name="systemConfig">Systemkonfiguration</param>
        /// <param name="systemDb">System-Datenbank-Provider</param>
        /// <param name="customerDb">Kunden-Datenbank-Provider</param>
        /// <returns>Der Wert oder null</returns>
        public static object GetFieldValue(
            string customerId,
            SystemField field,
            SystemConfiguration systemConfig,
            IDbProvider systemDb,
            IDbProvider customerDb)
        {
            if (field == null)
                return null;

            // Wenn es ein Systemfeld ist (enum beginnt mit sys_)
            if (field.systemField.ToString().StartsWith("sys_"))
            {
                return GetValueFromSystemTable(customerId, field, systemConfig, systemDb);
            }

            // Wenn es mit einer Kundenspalte verbunden ist
            if (field.configuration?.mapToColumn != null && customerDb != null)
            {
                return GetValueFromCustomerTable(customerId, field, systemConfig, customerDb);
            }

            // A field that is neither a system field nor mapped to a column, or a customer field
            // without a customer provider, returns null without any query.
            return null;
        }
    }
}
