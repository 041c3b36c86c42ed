/*
 * Runs ServiceApp under the service control manager. When a debugger is attached, it starts the
 * WCF host directly instead, so no installed service is needed.
 */
using System.ServiceProcess;
using System.Threading;
using System.Diagnostics;

namespace CALLABEX.IS.Janus.WinConfigService
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {

            if (!Debugger.IsAttached)
            {
                ServiceBase[] ServicesToRun = new ServiceBase[] 
            { 
                new ServiceApp() 
            };
                ServiceBase.Run(ServicesToRun);
            }
            else
            {
                ServiceApp serviceApp = new ServiceApp();
                serviceApp.DoStart();
                // -1 is an infinite timeout, so the process stays alive while the host listens.
                Thread.Sleep(-1);
            }
        }
    }
}
