using System;
using System.Linq;
using System.ServiceProcess;

namespace GarleVik
{
    static class Program
    {
        /// <summary>
        /// Started from a terminal or with the argument "console", the service runs in the console
        /// until Enter or the end of input; otherwise it goes to the service host (mono-service
        /// under Mono), which calls OnStart and OnStop.
        /// </summary>
        static void Main(string[] args)
        {
            DorleLor service = new DorleLor();
            if (!Console.IsInputRedirected || args.Contains("console"))
                service.TestStartupAndStop(args);
            else
                ServiceBase.Run(service);
        }
    }
}
