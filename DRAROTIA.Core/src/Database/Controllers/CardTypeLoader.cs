/*
 * Reads every card type from the system database in one query and returns them as a list. Each
 * row's settings JSON becomes the card type object. The id, name, category and latest version
 * number from the table columns are then written over it. Each call opens and disposes its own
 * connection.
 */
using System;
using System.Collections.Generic;
using DRAROTIA.Core.Database.Interfaces;
using DRAROTIA.Core.Enums;
using DRAROTIA.Core.Models;
using Newtonsoft.Json;

namespace DRAROTIA.Core.Database.Controllers
{
    /// <summary>
    /// Loads the card types with their settings and their latest version number.
    /// </summary>
    public static class CardTypeLoader
    {
        public static List<IDO360_CardType> LoadCardTypes(IDbProvider systemDb)
        {
            var cardTypes = new List<IDO360_CardType>();
            using (var connection = systemDb.CreateConnection())
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    // The correlated subquery picks the highest version number per card type. A
                    // type with no version rows yields NULL in column 4, which becomes version 0
                    // below. The schema is a prefix with its trailing dot, so "dbo." plus the
                    // table name gives a qualified name.
                    command.CommandText = $"SELECT c.{DB_ColumnNames.cardTypeId}, c.{DB_ColumnNames.name}, c.settingsJSON, c.{DB_ColumnNames.catId}, " +
                        $"(SELECT MAX(v.{DB_ColumnNames.versionNumber}) FROM {systemDb.Config.schema}{DB_Tables.IDO360_CardTypeVersion} v WHERE v.{DB_ColumnNames.cardTypeId} = c.{DB_ColumnNames.cardTypeId}) " +
                        $"FROM {systemDb.Config.schema}{DB_Tables.IDO360_CardType} c";
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // A NULL settings column, or the JSON text null, gives a new empty
                            // card type, so the list never holds null.
                            var cardType = (reader.IsDBNull(2) ? null : JsonConvert.DeserializeObject<IDO360_CardType>(reader.GetString(2))) ?? new IDO360_CardType();
                            cardType.cardTypeId = Convert.ToInt32(reader.GetValue(0));
                            // The name is read without a NULL check, so a NULL name ends the load
                            // with an exception.
                            cardType.name = reader.GetString(1);
                            cardType.catId = reader.IsDBNull(3) ? 0 : Convert.ToInt32(reader.GetValue(3));
                            cardType.versionNumber = reader.IsDBNull(4) ? 0 : Convert.ToInt32(reader.GetValue(4));
                            cardTypes.Add(cardType);
                        }
                    }
                }
            }
            return cardTypes;
        }
    }
}
