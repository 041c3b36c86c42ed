/*
 * Reads the launcher's configured programs from HKLM, turns each subkey into an entry holding
 * either a process name or a service name, and stops them. CallabexNordaVoApplicationList fills
 * itself from the registry in its constructor, so each new list reflects the registry at that
 * moment. KillAll then calls Kill on every entry in order and returns the entries that failed.
 * Kill dispatches on ApplicationType: it kills matching processes through taskkill or stops a
 * running service, and records the outcome in KillStatus.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ConfigModuleUtilsLibrary;
using ConfigModuleUtilsLibrary.Logging;
using Microsoft.Win32;

namespace PowerConfigModuleLibrary
{
    public class CallabexNordaVoApplication
    {
        public ApplicationType ApplicationType { get; set; }
        public string ProcessName { get; set; }
        /// <summary>
        /// Holds "Succeeded", or "Failed - " followed by the exception text, after the most recent
        /// Kill call; it is null until Kill has run once.
        /// </summary>
        public string KillStatus { get; set; }

        /// <summary>
        /// Kills an executable of the corresponding service
        /// </summary>
        public bool Kill()
        {
            bool success = true;
            // Success is assumed up front, and only an exception from the chosen branch changes
            // it. Because KillUsingTaskKill logs and swallows its own errors, the executable
            // branch reports failure only if enumerating processes throws.
            KillStatus = "Succeeded";

            try
            {
                switch (ApplicationType)
                {
                    case ApplicationType.Executable:
                        KillExecutable();
                        break;
                    case ApplicationType.Service:
                        KillService();
                        break;
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                // Only one level of inner exception is appended, placed on a new line after the
                // outer message.
                if (ex.InnerException != null)
                    message += Environment.NewLine + ex.InnerException.Message;
                KillStatus = "Failed - " + message;
                success = false;
            }


            return success;
        }

        public override string ToString()
        {
            return ApplicationType + " - " + ProcessName;
        }

        /// <summary>
        /// Collects running processes whose ProcessName equals ProcessName exactly, using a
        /// case-sensitive comparison. ProcessName carries no ".exe" extension, which is why
        /// BuildList strips it. The result is an empty list when nothing matches.
        /// </summary>
        private IEnumerable<Process> GetProcesses()
        {
            List<Process> processList = new List<Process>();
            foreach (Process p in Process.GetProcesses())
            {
                if (p.ProcessName == ProcessName)
                    processList.Add(p);
            }
            return processList;
        }

        /// <summary>
        /// Kills an executable that was built using the reg key collection
        /// </summary>
        private void KillExecutable()
        {
            IEnumerable<Process> processes = GetProcesses();
            foreach (Process process in processes)
            {
                process.KillUsingTaskKill();
            }
        }

        /// <summary>
        /// Kills a service that was built using the reg key collection
        /// </summary>
        private void KillService()
        {
            // The service is stopped only if it is currently running, so a service that is already
            // stopped counts as success.
            if (ServiceUtils.IsRunning(ProcessName))
                ServiceUtils.StopService(ProcessName);
        }
    }


    public class CallabexNordaVoApplicationList : List<CallabexNordaVoApplication>
    {
        public CallabexNordaVoApplicationList()
        {
            BuildList();
        }

        /// <summary>
        /// Every entry is tried even after earlier failures, and each outcome is logged with the
        /// process name. Only the entries whose Kill returned false are returned, and the details
        /// are in each entry's KillStatus.
        /// </summary>
        public IEnumerable<CallabexNordaVoApplication> KillAll()
        {
            List<CallabexNordaVoApplication> failures = new List<CallabexNordaVoApplication>();
            foreach (CallabexNordaVoApplication app in this)
            {
                if (!app.Kill())
                {
                    failures.Add(app);
                    Log.Send("KillAll failure", app.ProcessName);
                }
                else
                {
                    Log.Send("KillAll success", app.ProcessName);
                }
            }

            return failures;
        }

        /// <summary>
        /// Builds the reg key collection that we use to call the KillAll() method
        /// </summary>
        private void BuildList()
        {
            ConfigModuleUtilsLibrary.Registry.IRegistry regSvc = new ConfigModuleUtilsLibrary.Registry.RegistryService();
            IEnumerable<String> executableList = regSvc.GetSubKeyNames(RegistryHive.LocalMachine, @"\SOFTWARE\Inspiration Matters\NordaVo\Launcher\Default\Executables");
            if (executableList != null)
            {
                foreach (string executable in executableList)
                {
                    string regPath = @"\SOFTWARE\Inspiration Matters\NordaVo\Launcher\Default\Executables\" + executable;
                    CallabexNordaVoApplication mySoftware = new CallabexNordaVoApplication();
                    string applicationType = (string)regSvc.GetValue(RegistryHive.LocalMachine, regPath + @"\Type");
                    // Any Type value other than the exact lowercase string "executable", including
                    // a different casing of it, makes the entry a service.
                    mySoftware.ApplicationType = applicationType == "executable" ? ApplicationType.Executable : ApplicationType.Service;

                    switch (mySoftware.ApplicationType)
                    {
                        case ApplicationType.Executable:
                            // The Executable value becomes a process name by removing ".exe", e.g.
                            // "viewer.exe" becomes "viewer"; every occurrence of ".exe" in the
                            // string is removed.
                            mySoftware.ProcessName = ((string)regSvc.GetValue(RegistryHive.LocalMachine, regPath + @"\Executable")).Replace(".exe", String.Empty);
                            break;
                        case ApplicationType.Service:
                            mySoftware.ProcessName = (string)regSvc.GetValue(RegistryHive.LocalMachine, regPath + @"\ServiceName");
                            break;
                        default:
                            break;
                    }
                    Add(mySoftware);
                }
            }
        }
    }


    public enum ApplicationType
    {
        Executable,
        Service
    }
}
