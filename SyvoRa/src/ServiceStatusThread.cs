/*
 * Polls a Windows service's status on a background thread and posts each reading to a GUI
 * synchronization context via callbacks. Start launches the loop, Stop signals it, and IsStopped
 * reports whether the thread has exited, so Start must run first.
 */
using System;
using System.ServiceProcess;
using System.Threading;

namespace SyvoRa
{
    public class ServiceStatusThread
    {
        ManualResetEvent ShutdownEvt = new ManualResetEvent(false);
        ServiceController sc;
        Thread thread;
        SynchronizationContext guiContext;
        SendOrPostCallback callback;
        SendOrPostCallback errCallback;
        public ServiceStatusThread(SynchronizationContext context, SendOrPostCallback callback, SendOrPostCallback errCallback)
        {
            this.guiContext = context;
            this.callback = callback;
            this.errCallback = errCallback;
        }
        public void Start()
        {
            thread = new Thread(Execute);
            thread.Start();
        }

        public void Stop()
        {
            ShutdownEvt.Set();
        }

        public bool IsStopped()
        {
            // A zero timeout makes Join return at once instead of blocking the caller.
            return thread.Join(0);
        }

        void Execute()
        {
            try
            {
                // The stop signal is checked only between polls, so Stop can take up to five
                // seconds to end the loop.
                while (!ShutdownEvt.WaitOne(0))
                {
                    using (ServiceController sc = new ServiceController("DorleLor"))
                    {
                        guiContext.Post(callback, sc.Status);
                    }

                    Thread.Sleep(5000);
                }
            }
            catch(Exception ex)
            {
                // Any exception ends the thread, and the error message is posted once after this
                // pause.
                Thread.Sleep(2000);
                guiContext.Post(errCallback, ex.Message);

            }
        }

    }

}
