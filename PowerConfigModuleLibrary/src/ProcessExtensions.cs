/*
 * Terminates a process by launching taskkill against its process id instead of calling
 * Process.Kill, and logs start, success or failure under the process name.
 */
using System;
using System.Diagnostics;
using ConfigModuleUtilsLibrary.Logging;

namespace PowerConfigModuleLibrary
{
    public static class ProcessExtensions
    {
        public static void KillUsingTaskKill(this Process process)
        {
            try
            {
                int id = process.Id;
                Process tasKill = new Process();
                tasKill.StartInfo.CreateNoWindow = true;
                tasKill.StartInfo.UseShellExecute = true;
                tasKill.StartInfo.FileName = "taskkill";
                // /F forces termination, and /T also ends the child processes of the target.
                tasKill.StartInfo.Arguments = "/F /T /PID " + id;
                tasKill.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                Log.Send("KillProcess using TaskKill - Started", process.ProcessName);
                tasKill.Start();
                // Waits up to 60 seconds. On timeout the same taskkill is started once more with
                // another 60-second wait before failure is logged.
                if (!tasKill.WaitForExit(60000)) //timeout
                {
                    tasKill.Start();
                    if (!tasKill.WaitForExit(60000)) //timeout
                        Log.Send("KillProcess using TaskKill - Failed", process.ProcessName);
                    else
                        Log.Send("KillProcess using TaskKill - Succeeded", process.ProcessName);
                }
                else
                {
                    Log.Send("KillProcess using TaskKill - Succeeded", process.ProcessName);
                }
            }
            catch (Exception ex)
            {
                // Every exception is logged and swallowed, so callers cannot tell from this method
                // whether the kill worked.
                Log.Send(ex);
            }
        }
    }
}
