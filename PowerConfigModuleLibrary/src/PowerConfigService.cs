/*
 * Carries out a power action in a fixed sequence. It stops any LauncherGuardian processes, waits,
 * stops the applications and services listed in the registry, waits again, and then asks Windows
 * to perform the requested action. It is registered as the IPowerConfigService implementation, and
 * every step other than Restart is static.
 */
using System;
using System.Linq;
using ConfigModuleUtilsLibrary;
using Mentalis.Utilities;
using SharedTypes;
using CALLABEX.IS.Janus;

namespace PowerConfigModuleLibrary
{
    [RegisteredService(typeof(ConfigModuleUtilsLibrary.IPowerConfigService))]
    public class PowerConfigService : ConfigModuleUtilsLibrary.IPowerConfigService
    {

        #region IPowerService

        public void Restart(PowerOptions options)
        {
            KillLauncherGuardian();
            System.Threading.Thread.Sleep(500);
            KillAppsAndServices();
            System.Threading.Thread.Sleep(500);
            Reboot(options);
        }

        #endregion

        public static void KillLauncherGuardian()
        {
            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName("LauncherGuardian");
            foreach (System.Diagnostics.Process process in processes)
            {
                process.KillUsingTaskKill();
            }
        }

        private static void KillAppsAndServices()
        {
            // The list is rebuilt from the registry on each call, so registry changes take effect
            // at the next restart.
            CallabexNordaVoApplicationList list = new CallabexNordaVoApplicationList();
            System.Collections.Generic.IEnumerable<CallabexNordaVoApplication> failures = list.KillAll();
            // On any failure the whole list is killed a second time, not only the failed entries,
            // and the result of that retry is ignored.
            if (failures.Any())
                list.KillAll();
        }

        private static void Reboot(PowerOptions options)
        {
            try
            {
                // The second argument forces the action. An exception is logged with its message
                // and not rethrown, so Restart returns normally even when the power action fails.
                WindowsController.ExitWindows(GetRestartOptions(options), true);
                ConfigModuleUtilsLibrary.Logging.Log.Send("Reboot success");
            }
            catch (Exception e)
            {
                ConfigModuleUtilsLibrary.Logging.Log.Send("Reboot failure", e.Message);
            }
        }

        private static RestartOptions GetRestartOptions(PowerOptions options)
        {
            switch (options)
            {
                case PowerOptions.Hibernate:
                    return RestartOptions.Hibernate;
                case PowerOptions.Suspend:
                    return RestartOptions.Suspend;
                case PowerOptions.LogOff:
                    return RestartOptions.LogOff;
                case PowerOptions.ShutDown:
                    return RestartOptions.ShutDown;
                case PowerOptions.Reboot:
                    return RestartOptions.Reboot;
                case PowerOptions.PowerOff:
                    return RestartOptions.PowerOff;
                // Any value not listed above falls back to log-off.
                default:
                    return RestartOptions.LogOff;
            }
        }
    }
}
