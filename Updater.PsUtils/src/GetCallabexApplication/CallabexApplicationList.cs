using System.Collections.Generic;
using Microsoft.Win32;

namespace Updater.PsUtils.GetCallabexApplication
{
    /// <summary>
    /// One application the launcher starts: an executable (process name without ".exe") or a
    /// Windows service.
    /// </summary>
    public class CallabexApplication
    {
        public CallabexApplicationType ApplicationType { get; set; }
        public string ProcessName { get; set; }
    }

    /// <summary>
    /// The launcher's applications, read from the registry when the list is built. A missing
    /// Executables key gives an empty list.
    /// </summary>
    public class CallabexApplicationList : List<CallabexApplication>
    {
        private const string ExecutablesKey = @"SOFTWARE\Inspiration Matters\NordaVo\Launcher\Default\Executables";

        public CallabexApplicationList()
        {
            using (RegistryKey executables = Registry.LocalMachine.OpenSubKey(ExecutablesKey))
            {
                if (executables == null)
                {
                    return;
                }
                foreach (string name in executables.GetSubKeyNames())
                {
                    using (RegistryKey entry = executables.OpenSubKey(name))
                    {
                        // Only the exact lowercase "executable" is an executable; anything else is a service.
                        var application = new CallabexApplication();
                        if ((string)entry.GetValue("Type") == "executable")
                        {
                            application.ApplicationType = CallabexApplicationType.Executable;
                            application.ProcessName = ((string)entry.GetValue("Executable")).Replace(".exe", string.Empty);
                        }
                        else
                        {
                            application.ApplicationType = CallabexApplicationType.Service;
                            application.ProcessName = (string)entry.GetValue("ServiceName");
                        }
                        Add(application);
                    }
                }
            }
        }
    }
}
