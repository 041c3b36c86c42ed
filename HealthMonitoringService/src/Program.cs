using System.ServiceProcess;

namespace HealthMonitoringService
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the service.
        /// </summary>
        static void Main()
        {
            ServiceBase.Run(new ServiceBase[] { new HMService() });
        }
    }
}
