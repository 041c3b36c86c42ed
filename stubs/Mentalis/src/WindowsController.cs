// Stand-in for Mentalis' WindowsController, which asks Windows to log off, shut down, reboot, suspend or hibernate.
// It never acts on this machine: each request is recorded in memory and appended to WindowsController.requests in the
// program's folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace Mentalis.Utilities
{
    public enum RestartOptions
    {
        LogOff = 0,
        PowerOff = 8,
        Reboot = 2,
        ShutDown = 1,
        Suspend = -1,
        Hibernate = -2
    }

    public static class WindowsController
    {
        public static readonly List<string> Requests = new List<string>();

        public static void ExitWindows(RestartOptions how, bool force)
        {
            string request = how + (force ? " forced" : string.Empty);
            lock (Requests)
            {
                Requests.Add(request);
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WindowsController.requests"), request + Environment.NewLine);
            }
        }
    }
}
