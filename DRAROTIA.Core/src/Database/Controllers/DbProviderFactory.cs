using System;
using DRAROTIA.Core.Database.Interfaces;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Enums;

namespace DRAROTIA.Core.Database.Controllers
{
    /// <summary>
    /// Factory für die Erstellung von Datenbank-Providern.
    /// Ermöglicht dynamische Auswahl des JEWEILIGEN Datenbank-Driver auf Basis der Konfiguration.
    /// </summary>
    public static class DbProviderFactory
    {
        /// <summary>
        /// Erstellt einen Datenbank-Provider basierend auf der Konfiguration.
        /// </summary>
        /// <param name="config">Datenbank-Konfiguration mit dbType</param>
        /// <returns>Implementierung von IDbProvider (z.B. MsSqlDbProvider)</returns>
        public static IDbProvider Create(DatabaseConfiguration config)
        {
            // Fails early so that every later branch can read dbType.
            if (config == null)
                throw new ArgumentNullException(nameof(config));

            // Only MS_SQL returns a provider. Every other type throws, so callers can only use SQL
            // Server.
            switch (config.dbType)
            {
                case DB_TYPE.MS_SQL:
                    return new MsSqlDbProvider(config);

                case DB_TYPE.ORACLE:
                    throw new NotImplementedException("Oracle Provider ist noch nicht implementiert. Kommt im Sommer!");

                case DB_TYPE.ACCESS:
                    throw new NotImplementedException("Access Provider ist noch nicht implementiert. Kommt im Sommer!");

                default:
                    throw new NotSupportedException($"DB Typ '{config.dbType}' wird nicht unterstützt.");
            }
        }
    }
}
