using DRAROTIA.Core.Database.Interfaces;
using DRAROTIA.Core.Models;
using System.Collections.Generic;

namespace DRAROTIA.Core.AutoDelete.Models
{
    /// <summary>
    /// Kapselt alle Abhängigkeiten, die eine IDeleteAction benötigt.
    /// </summary>
    public class DeleteActionContext
    {
        /// <summary>
        /// DB-Verbindung System-Datenbank
        /// </summary>
        public IDbProvider SystemDb { get; set; }

        /// <summary>
        /// DB-Verbindung Kundendatenbank
        /// </summary>
        public IDbProvider CustomerDb { get; set; }

        /// <summary>
        /// Aktuelle Systemkonfiguration.
        /// </summary>
        public SystemConfiguration SystemConfig { get; set; }

        /// <summary>
        /// Liste der Datensatz-IDs, die von der ausgewählten DeleteAction verarbeitet werden sollen.
        /// </summary>
        public IEnumerable<string> Ids { get; set; }

        /// <summary>
        /// Lösch-User-ID (Standard: 1)
        /// </summary>
        public int DeleteActionUserId { get; set; } = 1;
    }
}
