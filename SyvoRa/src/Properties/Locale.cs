/*
 * Maps each text key to its German text in one static dictionary, which GetString reads; Lang has
 * a single member, DE.
 */
using System.Collections.Generic;

namespace SyvoRa.Properties
{
    public enum Lang
    {
        DE
    }

    /// <summary>
    /// Texts of ucWallet, looked up by key and language.
    /// </summary>
    public enum Command
    {
        Options,
        Mail,
        FeatureActive,
        FieldMail,
        TestMail,
        SendTestMail,
        MailFrom,
        MailSubject,
        MailBody,
        DoubleClickPlaceholder,
        walletHeader,
        AddrMissing,
        ERR_Saving,
        TestMailSent
    }

    public static class Locale
    {
        /// <summary>
        /// Holds one entry for each of the fourteen Command members, so every defined Command is
        /// found. A key added to the enum without an entry here would make the indexer in GetString
        /// throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<Command, string> de = new Dictionary<Command, string>
        {
            { Command.Options, "Optionen" },
            { Command.Mail, "Mail" },
            { Command.FeatureActive, "Feature aktiv" },
            { Command.FieldMail, "Feld Mailadresse:" },
            { Command.TestMail, "Test-Mailadresse:" },
            { Command.SendTestMail, "Test Mail senden" },
            { Command.MailFrom, "Absender:" },
            { Command.MailSubject, "Betreff:" },
            { Command.MailBody, "Inhalt:" },
            { Command.DoubleClickPlaceholder, "Doppelklick fügt Platzhalter ein" },
            { Command.walletHeader, "Überschrift:" },
            { Command.AddrMissing, "Test-Mailadresse eintragen!" },
            { Command.ERR_Saving, "Fehler beim Speichern der Konfiguration. Keine Testmail möglich." },
            { Command.TestMailSent, "Testmail verschickt. Bitte Posteingang prüfen" }
        };

        /// <summary>
        /// Returns the German text on every call, whatever lang holds, since this table is the only
        /// one read.
        /// </summary>
        public static string GetString(Command command, Lang lang)
        {
            return de[command];
        }
    }
}
