/*
 * Runs the service's background worker on its own thread. Execute loads the service configuration,
 * prepares the service tables in the system database and checks the licence. It then loops,
 * starting each job when its period is due and pausing 10 seconds between rounds. Stop sets
 * ShutdownEvt and flags the image jobs. The host polls IsStopped and then calls StopExecution.
 * Report sends every status message to the log and to the host callback.
 */
using DBServiceSKY_Lib;
using DRAROTIA.Core.AutoDelete.Controllers;
using DRAROTIA.Core.Models;
using GarleVik.Controllers;
using GarleVik.Models;
using SydaNix;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace GarleVik.Threads
{
    /// <summary>
    /// Worker of the service. It prepares the service tables, reads the licence and, when the
    /// licence allows, runs each job on its own period until Stop is called.
    /// </summary>
    public class ServiceThread
    {
        /// <summary>
        /// Jobs are only checked between 10-second waits, so a job can start up to about 10 seconds
        /// after it falls due.
        /// </summary>
        static readonly TimeSpan ImagesPeriod = TimeSpan.FromMinutes(1);
        static readonly TimeSpan AutoDeletePeriod = TimeSpan.FromHours(1);
        static readonly TimeSpan CleanupPeriod = TimeSpan.FromDays(1);

        /// <summary>
        /// Stop sets this event, the loop waits on it, and StopExecution closes it.
        /// </summary>
        ManualResetEvent ShutdownEvt = new ManualResetEvent(false);
        Thread thread;
        SynchronizationContext context;
        SendOrPostCallback callback;
        /// <summary>
        /// Null until Execute builds them, hence the null checks in Stop.
        /// </summary>
        ExternalImagesRequest imagesRequest;
        ExternalImagesFetch imagesFetch;

        public ServiceThread(SynchronizationContext context, SendOrPostCallback callback)
        {
            this.context = context;
            this.callback = callback;
        }

        public void Start()
        {
            thread = new Thread(Execute);
            thread.Start();
        }

        /// <summary>
        /// Only asks: the image jobs end after their current record, the worker after its current job.
        /// </summary>
        public void Stop()
        {
            ShutdownEvt.Set();
            imagesRequest?.SetStopExternalImagesRequest(true);
            imagesFetch?.SetStopExternalImagesFetch(true);
        }

        public bool IsStopped()
        {
            // Join(0) returns at once and is true only when the thread has ended. It is also true
            // before Start.
            return thread == null || thread.Join(0);
        }

        /// <summary>
        /// Teardown, called once the worker has ended.
        /// </summary>
        public void StopExecution()
        {
            // Must follow IsStopped returning true, because a WaitOne on a closed event throws.
            ShutdownEvt.Close();
            Report("Service thread stopped.", EventLogEntryType.Information);
        }

        void Execute()
        {
            try
            {
                // The folder of the file log; the log cleanup reads it even before a first entry.
                Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "ID.DBService"));

                ServiceConfiguration config = ConfigWrapper.LoadConfiguration();
                if (config == null)
                {
                    Report("No service configuration in " + ConfigWrapper.ConfigFile + ", no task runs.", EventLogEntryType.Error);
                    return;
                }
                // The service configuration tables are created, initialised and updated before
                // anything reads them. GetMappingForSysCon receives config by ref, so the jobs
                // below use whatever object it leaves there.
                DBWrapper system = new DBWrapper(config, true);
                system.CreateServiceConfiguration();
                system.InitServiceConfiguration();
                system.UpdateServiceConfiguration();
                system.GetMappingForSysCon(config.customerTableName, ref config);
                int dbVersion = system.GetDBVersion();
                IDOLicense license = system.GetLicense();
                SystemConfiguration systemConfiguration = system.GetSystemConfiguration();

                // Both checks must pass. Returning ends the thread, so IsStopped turns true
                // without a Stop.
                if (!FunctionsWrapper.License_IsLicensed(license, config) || !FunctionsWrapper.License_DBServiceActive(license))
                {
                    Report("No valid licence for the DB service, no task runs.", EventLogEntryType.Warning);
                    return;
                }
                bool imagesLicensed = FunctionsWrapper.License_OnlinePictureServiceActive(license);
                if (!imagesLicensed)
                    Report("Online picture service not licensed, the image jobs do not run.", EventLogEntryType.Information);
                // Built even when images are not licensed, so Stop always has objects to signal.
                imagesRequest = new ExternalImagesRequest(config, dbVersion);
                imagesFetch = new ExternalImagesFetch(config, dbVersion, systemConfiguration, license);
                Report("Service thread started.", EventLogEntryType.Information);

                // Every next time starts at now, so each job runs in the first round.
                DateTime nextImages = DateTime.Now, nextAutoDelete = DateTime.Now, nextCleanup = DateTime.Now;
                do
                {
                    // A failing job is logged and the others go on; it runs again on its next period.
                    try
                    {
                        if (imagesLicensed && Due(ref nextImages, ImagesPeriod))
                        {
                            // GetResult blocks the worker until the job finishes and rethrows its
                            // exception unwrapped. Requests go out before pictures are fetched.
                            imagesRequest.RunExternalImagesRequest().GetAwaiter().GetResult();
                            imagesFetch.RunExternalImagesFetch().GetAwaiter().GetResult();
                        }
                        if (Due(ref nextAutoDelete, AutoDeletePeriod))
                        {
                            // The auto-delete settings are read again for each run, so changes
                            // take effect on the next hourly run.
                            var autoDeleteConfig = AutoDeleteConfigUtility.FromJson(system.GetServiceConfiguration(DBServiceConfig.autoDelete).value);
                            var result = new AutoDeleteService().Run(autoDeleteConfig, systemConfiguration, config.systemDatabase, config.customerDatabase);
                            foreach (string error in result.Errors)
                                DBServiceLogger.Instance.WriteEntry(error, EventLogEntryType.Error, LogComponent.AutoDelete, true);
                        }
                        if (Due(ref nextCleanup, CleanupPeriod))
                            new LogFileCleanup().CleanOldLogFiles();
                    }
                    catch (Exception ex)
                    {
                        Report("Job failed: " + ex.Message, EventLogEntryType.Error);
                    }
                }
                while (!ShutdownEvt.WaitOne(TimeSpan.FromSeconds(10)));
            }
            catch (Exception ex)
            {
                Report("Service thread failed: " + ex.Message, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// The next time is set from the moment of the check, not from the old due time. A run due
        /// at 10:00:00 but seen at 10:00:07 moves the images job to 10:01:07, and missed runs are
        /// never caught up.
        /// </summary>
        static bool Due(ref DateTime next, TimeSpan period)
        {
            if (DateTime.Now < next)
                return false;
            next = DateTime.Now + period;
            return true;
        }

        /// <summary>
        /// Logs to the event log and hands the message to the service; without a context the
        /// callback is called on this thread.
        /// </summary>
        void Report(string message, EventLogEntryType type)
        {
            // Post hands the message to the context without waiting.
            DBServiceLogger.Instance.WriteEntry(message, type, LogComponent.ServiceRun, false);
            if (context != null)
                context.Post(callback, message);
            else
                callback(message);
        }
    }
}
