/*
 * Tests of the player caretaker under Mono, driven through the registry and the programs it talks
 * to. The tests cover three things: settings read from the player's registry key, with defaults
 * and change notification; the restart messages the caretaker writes to a watchdog named pipe; and
 * the size of its placeholder images for an aspect ratio. The last test starts the built caretaker
 * in a virtual X display and checks its window with xwininfo and a one-pixel screen capture.
 * Registry writes land where Mono keeps its registry, and the child process is pointed at the same
 * place through MONO_REGISTRY_PATH.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using ISPlayerAppCaretaker;
using Microsoft.Win32;
using Xunit;

namespace Janus.Tests
{
    public class CaretakerTests
    {
        /// <summary>
        /// Key under HKLM holding the player's settings; each registry test reads or writes below
        /// it.
        /// </summary>
        const string Player = @"SOFTWARE\Contoso Media\Vivid Screens\Player\Default";
        readonly string registry = Programs.Registry;

        [Fact]
        public void PlayerSettingsHaveDefaultsAndAnnounceChanges()
        {
            // Deleting the whole tree first (false: no error when it is absent) makes the values
            // checked next PlayerRegistry's defaults: 16:9, full screen and no licence.
            Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(Player, false);
            var settings = new PlayerRegistry();
            Assert.Equal(16, settings.Settings.AspectX);
            Assert.Equal(9, settings.Settings.AspectY);
            Assert.True(settings.Settings.Fullscreen);
            Assert.False(new Caretaker().IsLicensed);

            // The handler may run on another thread; the event lets the test block until the
            // change is announced, and WaitOne(5000) fails the test if no notice comes within five
            // seconds.
            var changed = new ManualResetEvent(false);
            settings.RegistryChangedEvent += (sender, e) => changed.Set();
            using (RegistryKey screen = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Player + @"\Screen"))
            {
                screen.SetValue("AspectX", 4, RegistryValueKind.DWord);
                screen.SetValue("AspectY", 3, RegistryValueKind.DWord);
            }
            Assert.True(changed.WaitOne(5000));
            // By the time the event is raised, the settings already hold the new AspectX of 4.
            Assert.Equal(4, settings.Settings.AspectX);
        }

        [Fact]
        public void PlayerIsRestartedAfterEveryTwentySilentTicks()
        {
            // Holding the CALLABEX_WATCHDOG mutex and serving the "caretaker" pipe lets the test
            // take the watchdog's place, so the caretaker connects and writes its messages here.
            using (new Mutex(true, "CALLABEX_WATCHDOG"))
            using (var watchdog = new NamedPipeServerStream("caretaker", PipeDirection.In))
            {
                var caretaker = new Caretaker { Enabled = true };
                var connected = watchdog.WaitForConnectionAsync();
                // StartPlayer gets an empty path; the wait for the pipe connection is bounded at
                // five seconds.
                caretaker.StartPlayer("");
                connected.Wait(5000);
                var received = new StringBuilder();
                // A background thread drains the pipe into received under a lock, so the writer
                // never blocks on a full pipe and the thread cannot keep the test process alive.
                var reader = new Thread(() =>
                {
                    var buffer = new byte[4096];
                    int count;
                    while ((count = watchdog.Read(buffer, 0, buffer.Length)) > 0)
                        lock (received) received.Append(Encoding.ASCII.GetString(buffer, 0, count));
                }) { IsBackground = true };
                reader.Start();
                // Calling tick directly replaces the timer. With a restart every twenty silent
                // ticks, 45 ticks give messages at ticks 20 and 40, and the last five are too few
                // for a third, hence the count of 2 below.
                for (int tick = 0; tick < 45; tick++) caretaker.tick(null);
                // Disabling stops further restarts; the 1.5-second sleep lets the reader thread
                // take in what was already written before the count is taken.
                caretaker.Enabled = false;
                Thread.Sleep(1500);
                lock (received)
                    Assert.Equal(2, Regex.Matches(received.ToString(), "PLAYER_APP;Caretaker could not find a player").Count);
            }
        }

        [Fact]
        public void ImagesFollowTheAspectRatio()
        {
            // 4:3 gives 1024×768 and 9:16 the portrait 1080×1920; for the back image 3:4 gives
            // 768×1024, while 5:4 gives the 1920×1080 landscape size rather than a 5:4 one.
            Assert.Equal(new Size(1024, 768), Images.GetUnlicensedImage(4, 3).Size);
            Assert.Equal(new Size(1080, 1920), Images.GetUnlicensedImage(9, 16).Size);
            Assert.Equal(new Size(768, 1024), Images.GetBackImage(3, 4).Size);
            Assert.Equal(new Size(1920, 1080), Images.GetBackImage(5, 4).Size);
        }

        [Fact]
        public void WindowComesUpUnlicensedAtTheTopRight()
        {
            // FullScreen 0 under Options makes the caretaker open a window; Flush writes the value
            // out before the child process reads the registry.
            using (RegistryKey options = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Player + @"\Options"))
            {
                options.SetValue("FullScreen", 0, RegistryValueKind.DWord);
                options.Flush();
            }
            string exe = ServicesFixture.Part("ISPlayerAppCaretaker", "bin", Path.GetFileName(Programs.BinFolder), "ISPlayerAppCaretaker.exe");
            // The grey level the window shows near the screen's top right corner: 96 in the unlicensed images, 32 in the others.
            string capture = Path.Combine(Programs.TempFolder(), "capture.cs");
            // The script, run by the csharp tool, copies the one pixel at (1270, 10), ten pixels
            // in from the right edge of the 1280-pixel-wide screen, and prints its red channel.
            File.WriteAllText(capture, "var shot = new System.Drawing.Bitmap(1, 1);\n"
                + "using (var g = System.Drawing.Graphics.FromImage(shot)) g.CopyFromScreen(1270, 10, 0, 0, new System.Drawing.Size(1, 1));\n"
                + "Console.WriteLine(\"Grey: \" + shot.GetPixel(0, 0).R);\n");
            // xvfb-run -a picks a free display number and starts a 1280x800, 24-bit X server. The
            // shell line starts the caretaker in the background, gives it 8 seconds, prints
            // xwininfo for the window titled Caretaker, runs the capture, and kills the caretaker
            // by its process id in $!. Everything lands on the one redirected standard output.
            var start = new ProcessStartInfo("xvfb-run", "-a -s \"-screen 0 1280x800x24\" sh -c 'mono \"" + exe + "\" & sleep 8; xwininfo -name Caretaker; csharp -r:System.Drawing \"" + capture + "\"; kill $!'")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            // Points the child's Mono registry at the test's, so the caretaker sees the FullScreen
            // value written above.
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Programs.Registry;
            using (Process run = Process.Start(start))
            {
                // Reading all output before WaitForExit keeps the child from blocking on a full
                // output pipe.
                string window = run.StandardOutput.ReadToEnd();
                run.WaitForExit();
                Assert.Contains("Map State: IsViewable", window);
                Assert.Contains("Absolute upper-left Y:  0", window);
                // Pulls the number after "name:" from the xwininfo text; upper-left X plus Width
                // is the window's right edge.
                Func<string, int> figure = name => int.Parse(Regex.Match(window, name + @":\s+(\d+)").Groups[1].Value);
                // At the right edge: Mono counts in the form's width an 8-pixel frame that the X window lacks without a window manager.
                Assert.InRange(figure("Absolute upper-left X") + figure("Width"), 1272, 1280);
                Assert.Contains("Grey: 96", window);
            }
        }
    }
}
