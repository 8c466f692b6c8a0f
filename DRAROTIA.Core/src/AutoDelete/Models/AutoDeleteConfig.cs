using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace DRAROTIA.Core.AutoDelete.Models
{
    /// <summary>
    /// Root configuration for AutoDelete system.
    /// </summary>
    public class AutoDeleteConfig
    {
        /// <summary>
        /// Liste der Regeln.
        /// </summary>
        public List<AutoDeleteRule> Rules { get; set; } = new List<AutoDeleteRule>();
    }

    /// <summary>
    /// A single automatic deletion rule.
    /// </summary>
    public class AutoDeleteRule
    {
        /// <summary>
        /// Wenn false, wird diese Regel vollständig übersprungen.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Max. Alter in Tagen vor dem Löschen.
        /// </summary>
        public int DeleteAfterDays { get; set; }

        /// <summary>
        /// Die auszuführende Aktion. Wird als String (z.B. "DeleteRecord") in JSON gespeichert.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public DeleteActionType ActionType { get; set; }

        /// <summary>
        /// Spaltenname der Datenbank-Spalte, der als Referenzdatum dient.
        /// </summary>
        public string DateColumn { get; set; } = string.Empty;

        /// <summary>
        /// User-ID, die als "löschender" User verwendet wird.
        /// Standard: 1.
        /// </summary>
        public int AutoDeleteUserId { get; set; } = 1;
    }
}
