/*
 * Writes service log messages to a Windows event log or to a daily text file under the common
 * documents folder, through one lazily created shared instance. The constructor registers the
 * event source when it is missing, so the first access to Instance may need the rights to create a
 * source. Each write locks the event log object, so writes from parallel callers run one at a
 * time.
 */
using GarleVik.Models;
using System;
using System.Diagnostics;
using System.IO;

namespace GarleVik.Controllers
{
    // Singleton pro logger
    public sealed class DBServiceLogger
    {
        private static readonly Lazy<DBServiceLogger> lazy = new Lazy<DBServiceLogger>(() => new DBServiceLogger());
        private EventLog eventLog;

        string evtSource = "DorleLor (Reporter)";
        string evtLog = "DorleLor (Log)";
        DateTime LogTime;

        private DBServiceLogger()
        {
            if (!EventLog.SourceExists(evtSource))
                EventLog.CreateEventSource(evtSource, evtLog);

            // The log name here is the one the source was registered under; Source decides which
            // source each entry is attributed to.
            eventLog = new EventLog(evtLog);
            eventLog.Source = evtSource;
        }

        public static DBServiceLogger Instance => lazy.Value;

        public void WriteEntry(string message, EventLogEntryType type, LogComponent errorClass, bool writeToFile = false)
        {
            lock (eventLog)
            {
                // With writeToFile false the entry goes only to the event log, and the component
                // value becomes the entry's category.
                if (!writeToFile)
                {
                    // Použití Event Logu a EventLogEntry s parametrem errorClass pro třídu chyby.
                    eventLog.WriteEntry(message, type, 0, (short)errorClass);
                    return;
                }
                // One file per local date, matching the cleanup pattern "DBService_*.log".
                // AppendAllText does not create the directory, so it is created first.
                string logPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "ID.DBService", string.Format("DBService_{0:yyyy-MM-dd}.log", DateTime.Now));
                // Each line holds a timestamp with milliseconds, the entry type and the component
                // in brackets, then the message, and ends with a newline so appended entries stay
                // one per line.
                string logEntry = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] [{2}] {3}{4}",
                                    DateTime.Now,
                                    type, 
                                    errorClass,
                                    message,
                                    Environment.NewLine);

                Directory.CreateDirectory(Path.GetDirectoryName(logPath));
                File.AppendAllText(logPath, logEntry);
            }
        }
    }
}
