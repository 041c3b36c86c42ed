using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

namespace Janus.Tests
{
    /// <summary>
    /// A registry of the tests' own, and the suite's programs started as their README starts them.
    /// </summary>
    public static class Programs
    {
        public static readonly string Registry = UseOwnRegistry();
        public static readonly string BinFolder = Path.GetDirectoryName(typeof(Programs).Assembly.Location);

        static string UseOwnRegistry()
        {
            string path = Path.Combine(Path.GetTempPath(), "janus-registry-" + Guid.NewGuid());
            Directory.CreateDirectory(path);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", path);
            return path;
        }

        public static string TempFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "janus-" + Guid.NewGuid());
            Directory.CreateDirectory(path);
            return path;
        }

        public static Process Start(string program, string arguments, int port, string workFolder = null)
        {
            var start = new ProcessStartInfo(program, arguments) { UseShellExecute = false, WorkingDirectory = workFolder ?? BinFolder };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Registry;
            // FeedConfig looks for the forms of the current culture's language.
            start.EnvironmentVariables["LANG"] = "en_US.UTF-8";
            Process process = Process.Start(start);
            if (port != 0)
            {
                WaitForPort(port);
            }
            return process;
        }

        static void WaitForPort(int port)
        {
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("nothing listens on port " + port);
        }
    }

    /// <summary>
    /// The programs as the README starts them: the player, machine-manager, retriever service, Xport server and LocalUserInfo agent stand-ins, the
    /// WinConfig service under mono-service and the web console on a copy of its web folder.
    /// </summary>
    public class ServicesFixture : IDisposable
    {
        public const string ServiceExe = "CALLABEX.IS.Janus.WinConfigService.exe";
        public static readonly string ServiceFolder = Part("CALLABEX.IS.Janus.WinConfigService", "bin", Path.GetFileName(Programs.BinFolder));
        public readonly string WebFolder = Programs.TempFolder();
        /// <summary>
        /// The LocalUserInfo agent's folder, as the service's App.config names it.
        /// </summary>
        public const string LocalUserInfo = "/tmp/LocalUserInfo";
        readonly Process[] programs;
        readonly string serviceLock = Path.Combine(Programs.TempFolder(), "lock");

        /// <summary>
        /// The Xport server's feeds: one, "weather".
        /// </summary>
        static string XportFeeds()
        {
            string folder = Programs.TempFolder();
            File.WriteAllText(Path.Combine(folder, "weather.xml"),
                "<rss><title>Weather</title><item><title>Today</title><description>Sunny, 21 degrees</description></item></rss>");
            return folder;
        }

        public static string Part(params string[] path)
        {
            return Path.GetFullPath(Path.Combine(Programs.BinFolder, "..", "..", "..", "..", Path.Combine(path)));
        }

        public ServicesFixture()
        {
            string web = Part("WebConfigConsole.Web");
            foreach (string file in Directory.GetFiles(web, "*", SearchOption.AllDirectories))
            {
                string relative = file.Substring(web.Length + 1);
                if (relative.StartsWith("src") || relative.StartsWith("obj")) continue;
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(WebFolder, relative)));
                File.Copy(file, Path.Combine(WebFolder, relative));
            }
            programs = new[]
            {
                Programs.Start("mono", "PlayerStub.exe", 25050),
                Programs.Start("mono", "MachineManagerStub.exe", 25002),
                Programs.Start("mono", "RetrieverService.exe", 8734),
                Programs.Start("mono", "XportServer.exe " + XportFeeds(), 25080),
                Programs.Start("mono", "LocalUserInfoAgent.exe " + Directory.CreateDirectory(LocalUserInfo).FullName, 0),
                Programs.Start("mono-service", "--debug -l:" + serviceLock + " -d:" + ServiceFolder + " " + Path.Combine(ServiceFolder, ServiceExe), 8733, ServiceFolder),
                Programs.Start("mono", Path.Combine(Programs.BinFolder, "AspNetHost.exe") + " .", 8080, WebFolder)
            };
        }

        public void Dispose()
        {
            // The service is stopped as the README stops it, through its lock file.
            Process.Start("kill", File.ReadAllText(serviceLock).Trim()).WaitForExit();
            foreach (Process program in programs.Where(p => !p.HasExited))
            {
                program.Kill();
            }
        }
    }
}
