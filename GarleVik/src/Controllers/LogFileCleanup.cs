/*
 * Deletes the daily file logs written by DBServiceLogger once their last write time is more than
 * seven days old. Progress and errors go to the event log, because no writeToFile flag is passed.
 */
using System;
using System.Diagnostics;
using System.IO;
using GarleVik.Models;

namespace GarleVik.Controllers
{
    public class LogFileCleanup
    {
        public LogFileCleanup()
        {
        }

        public void CleanOldLogFiles()
        {
            try
            {
                DBServiceLogger.Instance.WriteEntry("Cleaning old log files...", EventLogEntryType.Information, LogComponent.ServiceRun);
                
                string logDirectory = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "ID.DBService");
                string[] logFiles = Directory.GetFiles(logDirectory, "DBService_*.log");
                // Run at noon, a file last written eight days ago is deleted and one written six
                // days ago stays; both times are local.
                DateTime cutoffDate = DateTime.Now.AddDays(-7);

                // A failing delete is logged and the remaining files are still checked. A
                // missing directory lands in the outer catch.
                foreach (string file in logFiles)
                {
                    try
                    {
                        if (File.GetLastWriteTime(file) < cutoffDate)
                        {
                            File.Delete(file);
                        }
                    }
                    catch (Exception ex)
                    {
                        DBServiceLogger.Instance.WriteEntry("Error cleaning old log files: " + ex.Message, EventLogEntryType.Error, LogComponent.ServiceRun);
                    }
                }
            }
            catch (Exception ex)
            {
                DBServiceLogger.Instance.WriteEntry("Error cleaning old log files: " + ex.Message, EventLogEntryType.Error, LogComponent.ServiceRun);
            }
        }

    }
}
