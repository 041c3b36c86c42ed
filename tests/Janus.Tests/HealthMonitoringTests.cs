/*
 * Tests of the health monitoring service and its sensor, threshold and control-method code. Each
 * test instance starts its own RMS server program on port 8090 in a field initializer, because
 * xUnit builds a new instance per test; Dispose stops it again. The first test runs the built
 * service under mono-service in a temporary working folder. It talks to the player's web interface
 * on port 25050 and the display driver on port 25002 over HTTP, then polls the server's state page
 * until the expected assets, parameters and methods appear. The other tests call the threshold
 * comparison, sensor-list parsing and method generation directly.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using HmsModule;
using log4net;
using RMSClient;
using RMSClient.XMLStructs;
using Unity;
using Xunit;

namespace Janus.Tests
{
    /// <summary>
    /// The health monitoring service started under mono-service, with a sensor list of its own, against the RMS server,
    /// player and device driver stand-ins. The RMS client connects after a random wait of up to two minutes.
    /// </summary>
    [Collection("player")]
    public class HealthMonitoringTests : IDisposable
    {
        /// <summary>
        /// Base address of the RMS server; "state" under it returns the registered assets as XML
        /// and "queue" takes messages for the client.
        /// </summary>
        const string Rms = "http://127.0.0.1:8090/";
        readonly Process rmsServer = Programs.Start("mono", "RmsServer.exe " + Rms, 8090);
        /// <summary>
        /// mono-service records the service's process id in this lock file (-l:), which is how
        /// Dispose finds the service to kill.
        /// </summary>
        readonly string serviceLock = Path.Combine(Programs.TempFolder(), "lock");

        public void Dispose()
        {
            // The file exists only once mono-service has started, so tests that never start the
            // service only stop the RMS server.
            if (File.Exists(serviceLock)) Process.Start("kill", File.ReadAllText(serviceLock).Trim()).WaitForExit();
            rmsServer.Kill();
            rmsServer.WaitForExit();
        }

        static string Get(string url)
        {
            using (var web = new WebClient()) return web.DownloadString(url);
        }

        static XElement State()
        {
            return XElement.Parse(Get(Rms + "state"));
        }

        /// <summary>
        /// Polls every 100 ms for at most seconds×10 tries, then checks once more, so a success at
        /// the last moment still counts; 5 seconds gives up to 50 sleeps. An exception from the
        /// condition is not caught.
        /// </summary>
        static bool WaitFor(Func<bool> condition, int seconds)
        {
            for (int i = 0; i < seconds * 10 && !condition(); i++) Thread.Sleep(100);
            return condition();
        }

        static void Queue(string command, string data)
        {
            // The message goes to the server's queue as the text of a ClientMessage; the client
            // gets it at a later heartbeat.
            using (var web = new WebClient()) web.UploadString(Rms + "queue", new ClientMessage { Command = command, Data = data }.ToString());
        }

        [Fact]
        public void RegistersThePlayerAndDisplayAndCarriesOutRmsMessages()
        {
            // Removing Override lets the later check see a variable made after the service
            // started, and powering the display on makes ASSET.POWER start as ON.
            Get("http://127.0.0.1:25050/deletepublicvariable.html?varname=Override");
            Get("http://127.0.0.1:25002/command?powerON");
            string work = Programs.TempFolder();
            // The service runs with this folder as its working directory (-d:), and the files from
            // HmsData, the sensor list among them, go into its Data subfolder.
            Directory.CreateDirectory(Path.Combine(work, "Data"));
            foreach (string file in Directory.GetFiles(Path.Combine(Programs.BinFolder, "HmsData")))
                File.Copy(file, Path.Combine(work, "Data", Path.GetFileName(file)));
            string service = ServicesFixture.Part("HealthMonitoringService", "bin", Path.GetFileName(Programs.BinFolder), "HealthMonitoringService.exe");
            string logman = Path.Combine(work, "logman.running");
            // LOGMAN_STATE tells the test's logman program where to record its state; putting its
            // folder first on PATH makes the service run that logman.
            Environment.SetEnvironmentVariable("LOGMAN_STATE", logman);
            Environment.SetEnvironmentVariable("PATH", ServicesFixture.Part("stubs", "Logman") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            Programs.Start("mono-service", "--debug -l:" + serviceLock + " -d:" + work + " " + service, 25004, work);

            // The web server hands the RMS Test on to the server.
            Assert.Contains("<applicationVersion>4.2.0</applicationVersion>", Get("http://127.0.0.1:25004/127.0.0.1:8090?secret"));
            // The same RMS test also works through the configuration service client, whose reply
            // starts with the server's version.
            Assert.StartsWith("RMS Version: 4.2.0", WinConfigServiceTests.Client().Execute("RmsConfigView", "Test", "http://127.0.0.1:8090", "t").Result);
            // The logging switch starts the RMS data collector set with logman (the stand-in on the PATH).
            Assert.StartsWith("Logman: ", Get("http://127.0.0.1:25004/logmanon"));
            // After "logmanon" the state file must read "RM" within five seconds.
            Assert.True(WaitFor(() => File.Exists(logman) && File.ReadAllText(logman).Trim() == "RM", 5));
            // The web server answers this machine's programs only, not another address.
            Assert.Throws<WebException>(() => Get("http://127.0.0.2:25004/logmanoff"));

            // The player's asset type follows the server's version part by part.
            var assetType = typeof(StateProcessor).GetMethod("GetAssetTypeKey", BindingFlags.NonPublic | BindingFlags.Static);
            // GetAssetTypeKey is private and static, so it is reached by reflection; "5.0" maps to
            // the player asset type and "4.1" to "Unknown".
            Assert.Equal("Digital Signage Player", assetType.Invoke(null, new object[] { "5.0" }));
            Assert.Equal("Unknown", assetType.Invoke(null, new object[] { "4.1" }));

            // The player and the display, with their parameters and control methods.
            Assert.True(WaitFor(() => State().Element("assets").Elements("asset").Count() == 2, 180));
            // A player variable made after the start gets its method at the next poll.
            Get("http://127.0.0.1:25050/setpublicvariable.html?Override=OFF");
            // Up to 75 seconds, enough for the next poll to add the override.display method for
            // the new Override variable.
            Assert.True(WaitFor(() => State().Descendants("method").Any(m => (string)m.Attribute("key") == "override.display"), 75));
            // The display is the one asset whose globalKey ends in "-display"; Single throws if
            // there is none or more than one.
            XElement display = State().Element("assets").Elements("asset").Single(a => ((string)a.Attribute("globalKey")).EndsWith("-display"));
            Assert.Contains(display.Elements("method"), m => (string)m.Attribute("key") == "set.power");
            Assert.Contains(display.Elements("method"), m => (string)m.Attribute("key") == "volume.level");

            // A display sensor's new value goes to its parameter, the display's power state.
            Assert.Equal("ON", display.Elements("parameter").Single(p => (string)p.Attribute("key") == "ASSET.POWER").Value);
            // With the display switched off, the same asset, found again by id in a fresh state,
            // must show ASSET.POWER OFF within ten seconds.
            Get("http://127.0.0.1:25002/command?powerOFF");
            Assert.True(WaitFor(() => State().Descendants("asset").Single(a => (string)a.Attribute("id") == (string)display.Attribute("id"))
                .Elements("parameter").Any(p => (string)p.Attribute("key") == "ASSET.POWER" && p.Value == "OFF"), 10));

            // A control method and an alert queued on the server reach the player at the next heartbeat.
            string player = (string)State().Element("assets").Elements("asset").Single(a => ((string)a.Attribute("globalKey")).EndsWith("-player")).Attribute("id");
            // Runs the player's override.display method with one ENUMERATION argument, ON at
            // ordinal 0; the effect is read back below as the player's Override variable.
            Queue("execute_method", "<methodExecution><assetId>" + player + "</assetId><assetClientKey>player</assetClientKey><methodKey>override.display</methodKey>"
                + "<arguments><argument><dataType>ENUMERATION</dataType><ordinal>0</ordinal><value>ON</value></argument></arguments></methodExecution>");
            // A non-modal info message with a 30-second timeout; it shows up as type=info on the
            // player's alert page.
            Queue("display_message", "<displayMessage><message>Fire drill at noon</message><title>Notice</title><type>info</type><timeout>30</timeout>"
                + "<modal>false</modal><locationId>1</locationId></displayMessage>");
            // 45 seconds covers a heartbeat; the player's XML for Override then contains the value
            // ON.
            Assert.True(WaitFor(() => Get("http://127.0.0.1:25050/getpublicvariable.xml?varname=Override").Contains(">ON<"), 45));
            Assert.True(WaitFor(() => Get("http://127.0.0.1:25050/alert.html").Contains("type=info"), 10));
            Assert.Equal("true", Get("http://127.0.0.1:25002/command?alert"));
        }

        [Fact]
        public void ThresholdsAreCrossedOnlyByTheirBoundaryAndDelta()
        {
            // Threshold 50, delta 10, boundary Over. With no previous value, 40 stays under and 55
            // crosses. From 55, a move to 60 is 5, below the delta, while 70 is 15 and counts.
            // Once Delta is empty, the move to 60 counts as well.
            var sensor = new TotalFreeHddSpace { Threshold = "50", Delta = "10" };
            sensor.SetBoundary("Over");
            Assert.False(ThresholdComparator.CheckBoundary(sensor, null, 40));
            Assert.True(ThresholdComparator.CheckBoundary(sensor, null, 55));
            Assert.False(ThresholdComparator.CheckBoundary(sensor, 55, 60));
            Assert.True(ThresholdComparator.CheckBoundary(sensor, 55, 70));
            sensor.Delta = "";
            Assert.True(ThresholdComparator.CheckBoundary(sensor, 55, 60));

            // With Both and a 10% delta, 100 to 95 is a 5% change and is not reported, while 100
            // to 80 is 20% and is.
            sensor.SetBoundary("Both");
            sensor.Delta = "10%";
            Assert.False(ThresholdComparator.CheckBoundary(sensor, 100.0, 95.0));
            Assert.True(ThresholdComparator.CheckBoundary(sensor, 100.0, 80.0));
        }

        [Fact]
        public void SensorListSetsSensorsAndThresholdsAndSkipsUnknownOnes()
        {
            // The monitor is initialised from a container that holds only a log4net logger named
            // hms.
            var container = new UnityContainer();
            container.RegisterInstance(LogManager.GetLogger("hms"));
            var monitor = new SoftwareMonitor();
            monitor.Init(container);
            var list = new XmlDocument();
            // The list has three entries: one known sensor with a threshold, an unknown id, and a
            // sensor with an unknown attribute. The asserts below show that only the first becomes
            // a sensor, and it takes the list's 5-second default check interval.
            list.LoadXml("<Software DefaultCheckInterval=\"00:00:05\"><Sensor id=\"\\processmemory\" RmsName=\"Memory\" Delta=\"5%\" Boundary=\"Under\">"
                + "<Threshold Name=\"Low\" Operator=\"Less_Than\" Value=\"10\" StatusType=\"MAINTENANCE\" Enabled=\"true\" /></Sensor>"
                + "<Sensor id=\"\\NoSuchSensor\" /><Sensor id=\"\\ProcessHandles\" Colour=\"red\" /></Software>");
            monitor.PopulateSensors(list.DocumentElement);

            var sensor = (MemoryUsageSensor)monitor.SensorGroup.Sensors.Single();
            Assert.Equal("Memory", sensor.RmsName);
            Assert.Equal(SensorThresholdBoundary.Under, sensor.GetBoundary());
            Assert.Equal(TimeSpan.FromSeconds(5), sensor.GetCheckInterval());
            Assert.Equal(ParameterThresholdCompareOperator.Less_Than, sensor.RmsThresholds.Single().GenerateParameterThresholds().CompareOperator);
        }

        [Fact]
        public void PublicVariableMethodsOfferThePlayersVariablesButNotDebugOnes()
        {
            // Screen and DebugLevel are both set on the player, but only Screen comes back in the
            // list of names.
            Get("http://127.0.0.1:25050/setpublicvariable.html?Screen=1&DebugLevel=3");
            var names = PublicVariableController.GetPlayerPublicVariablesEnum(null);
            Assert.Contains("Screen", names);
            Assert.DoesNotContain("DebugLevel", names);

            // From that list comes a single public.variables method with two arguments, the first
            // an enumeration.
            var method = ControlMethodGenerator.GenerateControlMethods(null, new ControlMethodSetup(null) { CurrentEnumList = names }).AssetMethods.Single();
            Assert.Equal("public.variables", method.Key);
            Assert.Equal(2, method.Arguments.Count);
            Assert.Equal(ParameterDataType.Enumeration, method.Arguments[0].DataType);
        }
    }
}
