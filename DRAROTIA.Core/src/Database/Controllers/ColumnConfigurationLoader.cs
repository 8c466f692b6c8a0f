/*
 * Reads the column configurations of one mapping from the system database, one per row, each built
 * from its stored JSON. The mapping id goes in as a parameter whose placeholder and object both
 * come from the provider, so the query text follows the provider's parameter syntax. A mapping
 * without rows gives an empty list.
 */
using System;
using System.Collections.Generic;
using DRAROTIA.Core.Database.Interfaces;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Enums;
using Newtonsoft.Json;

namespace DRAROTIA.Core.Database.Controllers
{
    /// <summary>
    /// Loads the column configurations of one customer table mapping.
    /// </summary>
    public static class ColumnConfigurationLoader
    {
        public static List<ColumnConfiguration> LoadColumnConfigurations(int mappingId, IDbProvider systemDb)
        {
            var configs = new List<ColumnConfiguration>();
            using (var connection = systemDb.CreateConnection())
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = $"SELECT {TableColumnConfiguration.columnConfigId}, {TableColumnConfiguration.columnName}, {TableColumnConfiguration.columnJSON} " +
                        $"FROM {systemDb.Config.schema}{DB_Tables.IDO_ColumnConfiguration} WHERE {Col_Protocol.mappingID} = {systemDb.FormatParameter("mappingId")}";
                    // The name here matches the one given to FormatParameter. On SQL Server both
                    // sides become @mappingId, because CreateParameter adds the prefix itself.
                    command.Parameters.Add(systemDb.CreateParameter("mappingId", mappingId));
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // As in the stored JSON, id and name come from their own columns.
                            var config = (reader.IsDBNull(2) ? null : JsonConvert.DeserializeObject<ColumnConfiguration>(reader.GetString(2))) ?? new ColumnConfiguration();
                            // Convert.ToInt32 accepts whichever integer type the driver returns
                            // for the id column.
                            config.id = Convert.ToInt32(reader.GetValue(0));
                            config.name = reader.GetString(1);
                            configs.Add(config);
                        }
                    }
                }
            }
            return configs;
        }
    }
}
