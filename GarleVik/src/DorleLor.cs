using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Xml.Serialization;
using GarleVik.Controllers;
using GarleVik.Models;
using GarleVik.Threads;

namespace GarleVik
{
    /// <summary>
    /// Main service class
    /// </summary>
    public class DorleLor : ServiceBase
    {
        ServiceThread serviceThread = null;

        /// <summary>
        /// Designer components container
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Construct class 
        /// </summary>
        public DorleLor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Service startup event handler
        /// </summary>
        /// <param name="args">Start arguments</param>
        protected override void OnStart(string[] args)
        {
            DBServiceLogger.Instance.WriteEntry("Service start", EventLogEntryType.Information, LogComponent.ServiceRun, false);

            serviceThread = new ServiceThread(SynchronizationContext.Current, ProcessMessage);
            serviceThread.Start();
        }

        /// <summary>
        /// Service stop event handler
        /// </summary>
        protected override void OnStop()
        {
            // Null when OnStart never ran or a previous stop already cleared it.
            if(serviceThread != null)
            {
                // Stop only asks the worker to finish, so the loop below has to poll until it has.
                serviceThread.Stop();

                // Wait for the worker in 300 ms steps, at most 1000 × 300 ms = 300 s. If it never
                // reports stopped, the loop ends, the reference stays set, and the stop is still
                // logged below.
                for(int a = 0; a < 1000; a++)
                {
                    if(serviceThread.IsStopped())
                    {
                        // StopExecution runs only after the worker reports stopped, followed by a
                        // fixed 5 s pause.
                        serviceThread.StopExecution();
                        Thread.Sleep(5000);
                        serviceThread = null;
                        break;
                    }
                    else
                    {
                        Thread.Sleep(300);
                    }
                }
            }

            DBServiceLogger.Instance.WriteEntry("Service stopped", EventLogEntryType.Information, LogComponent.ServiceRun, false);
        }


        /// <summary>
        /// Process delegate message from working thread
        /// </summary>
        /// <param name="message">(<see cref="string"/>) message payload</param>
        private void ProcessMessage(object message)
        {


        }

        /// <summary>
        /// Test service start and stop
        /// </summary>
        /// <param name="args">Arguments</param>
        internal void TestStartupAndStop(string[] args)
        {
            this.OnStart(args);
            // Blocks until Enter is pressed, so the worker runs until then.
            Console.ReadLine();
            this.OnStop();
        }

        /// <summary>
        /// Release used resources
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The base class is disposed even when there are no components.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize service components
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceName = "DorleLor";
        }
    }
}
