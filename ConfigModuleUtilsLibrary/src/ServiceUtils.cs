/*
 * Each call opens a ServiceController for the named service and disposes it afterwards.
 * StopService blocks until the service reports Stopped, and WaitForStatus throws a
 * System.ServiceProcess.TimeoutException if that takes over 30 seconds.
 */
using System;
using System.ServiceProcess;

namespace ConfigModuleUtilsLibrary
{
    /// <summary>
    /// Windows services through the service control manager.
    /// </summary>
    public static class ServiceUtils
    {
        public static bool IsRunning(string serviceName)
        {
            using (ServiceController service = new ServiceController(serviceName))
            {
                return service.Status == ServiceControllerStatus.Running;
            }
        }

        public static void StopService(string serviceName)
        {
            using (ServiceController service = new ServiceController(serviceName))
            {
                service.Stop();
                service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
            }
        }
    }
}
