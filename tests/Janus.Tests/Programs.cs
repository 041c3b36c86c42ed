using System;
using System.Diagnostics;
using System.IO;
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
            Process process = Process.Start(start);
            WaitForPort(port);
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
    /// The player stand-in on the player URL the modules use by default.
    /// </summary>
    public class PlayerFixture : IDisposable
    {
        readonly Process player = Programs.Start("mono", "PlayerStub.exe", 25050);

        public void Dispose()
        {
            player.Kill();
        }
    }
}
