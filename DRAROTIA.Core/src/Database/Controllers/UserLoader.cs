/*
 * Reads every row of the IDO360_User table in a given schema through a connection from the
 * provider and turns each row into an IDO360_User. Stored passwords are decrypted on load, and
 * flag columns stored as bytes become booleans. Inactive users get their name wrapped in brackets,
 * which the user lookup in SystemFieldUtility then treats as a different name. Database errors
 * propagate to the caller.
 */
using DRAROTIA.Core.Database.Interfaces;
using DRAROTIA.Core.Enums;
using DRAROTIA.Core.Extensions;
using DRAROTIA.Core.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DRAROTIA.Core.Database.Controllers
{
    /// <summary>
    /// Utility für das Laden von Benutzerdaten aus IDO360_User Tabelle
    /// </summary>
    public static class UserLoader
    {

        /// <summary>
        /// Lädt Benutzer aus IDO360_User Tabelle (Multi-Provider-Support)
        /// </summary>
        /// <param name="systemDb">System-Datenbankverbindung (Provider-Agnostisch)</param>
        /// <param name="schema">Schema-Name (nur für SQL Server relevant)</param>
        /// <returns>Liste der Benutzer</returns>
        public static List<IDO360_User> LoadUsers(
         IDbProvider systemDb,
           string schema = "dbo")
        {
            var users = new List<IDO360_User>();

            try
            {
                using (var connection = systemDb.CreateConnection())
                {
                    connection.Open();

                    using (var command = connection.CreateCommand())
                    {
                        // The schema name is cut down to letters, digits and underscores before it
                        // goes into the SQL text: "dbo" stays "dbo", "my-schema" becomes
                        // "myschema", and null becomes empty.
                        string safeSchema = string.Concat((schema ?? "").Where(ch => char.IsLetterOrDigit(ch) || ch == '_'));

                        command.CommandText = $@"
                            SELECT userId, loginName, loginPassword, roleId, blocked, 
                                   uidLoginActive, uidLoginData, name, active
                            FROM {safeSchema}.{DB_Tables.IDO360_User}";

                        using (var reader = command.ExecuteReader())
                        {
                            // Columns are read by position, so their order must match the SELECT
                            // list. The three byte flags are true only when the stored value is
                            // exactly 1. A NULL in a column read without an IsDBNull check throws,
                            // while columns 6 and 7 turn NULL into an empty string.
                            while (reader.Read())
                            {
                                var user = new IDO360_User
                                {
                                    userId = reader.GetInt32(0),
                                    userName = reader.GetString(1),
                                    pw = DecryptPassword(reader.GetString(2)),
                                    roleId = reader.GetInt32(3),
                                    blocked = reader.GetByte(4) == 1,
                                    uidLoginActive = reader.GetByte(5) == 1,
                                    uidLoginVal = reader.IsDBNull(6) ? "" : reader.GetString(6),
                                    displayedName = reader.IsDBNull(7) ? "" : reader.GetString(7), // mapped to name
                                    active = reader.GetByte(8) == 1,
                                    userRole = new IDO360_UserGroup() // Placeholder für Group-Information
                                };

                                // Adjust username for deactivated users
                                if (!user.active)
                                    user.userName = $"[{user.userName}]";

                                users.Add(user);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged, and by this point the using blocks have
                // already disposed the reader, command and connection.
                throw;
            }

            return users;
        }

        /// <summary>
        /// Entschlüsselt ein verschlüsseltes Passwort
        /// </summary>
        private static string DecryptPassword(string encryptedPassword)
        {
            // Any failure in EncryptHelper.Decrypt yields an empty password instead of stopping
            // the whole load.
            try
            {
                return EncryptHelper.Decrypt(encryptedPassword);
            }
            catch
            {
                // Falls Entschlüsselung fehlschlägt, gebe leeren String zurück
                return "";
            }
        }
    }
}
