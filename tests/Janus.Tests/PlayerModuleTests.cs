using System;
using System.IO;
using System.Net;
using System.Xml.Linq;
using CALLABEX.IS.Janus.ConfigModuleManager;
using Microsoft.Win32;
using Xunit;

namespace Janus.Tests
{
    /// <summary>
    /// Calls modules as the WinConfig service calls them, through a ModuleManager on the built module DLLs.
    /// </summary>
    public abstract class ModuleCalls
    {
        protected readonly string registry = Programs.Registry;
        protected readonly ModuleManager manager = new ModuleManager();

        protected string Get(string module, string property)
        {
            return manager.GetModulePropertyValueText(manager.GetModuleByNameLoadIfRequired(module), property);
        }

        protected void Set(string module, string property, string value)
        {
            manager.SetModulePropertyValueFromText(manager.GetModuleByNameLoadIfRequired(module), property, value);
        }

        protected string Execute(string module, string function, string argument)
        {
            // The function's byte output is passed by reference and dropped; only the text answer
            // is returned.
            byte[] data = null;
            return manager.PerformExecuteSingleFunction(manager.GetModuleByNameLoadIfRequired(module), function, argument, ref data);
        }
    }

    /// <summary>
    /// The modules of the player, the registry and files, called as the WinConfig service calls them.
    /// </summary>
    [Collection("player")]
    public class PlayerModuleTests : ModuleCalls
    {
        static string Player(string page)
        {
            // Each call opens a new WebClient and returns the page body as text.
            using (var client = new WebClient()) return client.DownloadString("http://127.0.0.1:25050/" + page);
        }

        [Fact]
        public void OverlayControlShowsAndHidesThePlayersOverlay()
        {
            // The flag is read regardless of case: "true" shows the overlay and "False" hides it.
            Execute("OverlayControl", "ToggleDiagnosticOverlay", "true");
            Assert.Equal("show", Player("diagnostics"));
            Execute("OverlayControl", "ToggleDiagnosticOverlay", "False");
            Assert.Equal("hide", Player("diagnostics"));
        }

        [Fact]
        public void PublicVariablesAreListedSetReadAndDeleted()
        {
            // A variable without a value is dropped, and the escaped & is stored unescaped.
            Set("PublicVariablesConfig", "Variables", "<variables><variable name=\"Room\" value=\"Hall &amp; 2+3\"/><variable name=\"Skipped\"/></variables>");
            Assert.Equal("Hall & 2+3", Execute("PublicVariablesConfig", "GetVariableValue", "Room"));
            // Listing the variables escapes the value again.
            Assert.Contains("<variable name=\"Room\" value=\"Hall &amp; 2+3\" />", Get("PublicVariablesConfig", "Variables"));
            Assert.DoesNotContain("Skipped", Get("PublicVariablesConfig", "Variables"));

            Execute("PublicVariablesConfig", "DeleteVariable", "Room");
            Assert.DoesNotContain("Room", Get("PublicVariablesConfig", "Variables"));
        }

        [Fact]
        public void LiveViewReturnsThePlayersScreenshot()
        {
            byte[] image = Convert.FromBase64String(Execute("LiveView", "GetScreenshot", ""));
            // The screenshot is a JPEG, whose data starts with the bytes FF D8.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, new[] { image[0], image[1] });
            Assert.True(image.Length > 1000);
        }

        [Fact]
        public void NetLinxSettingsAreKeptWithTheirDefaults()
        {
            Assert.Equal("1319", Get("NetLinxConfig", "DefaultPort"));
            Set("NetLinxConfig", "Port", "5000");
            Set("NetLinxConfig", "Mode", "URL");
            Assert.Equal("5000", Get("NetLinxConfig", "Port"));
            Assert.Equal("URL", Get("NetLinxConfig", "Mode"));
            // Setting Port leaves DefaultPort at 1319.
            Assert.Equal("1319", Get("NetLinxConfig", "DefaultPort"));
        }

        [Fact]
        public void TilingKeepsTheTileInPlayerConfigShiftedByAHalf()
        {
            string folder = Programs.TempFolder();
            // Deleting the new folder leaves a path that does not exist yet.
            Directory.Delete(folder);
            Set("TilingConfig", "Top", "0.1"); // no config folder yet: kept only in memory
            new ConfigModuleUtilsLibrary.Registry.RegistryService().SetValue(RegistryHive.LocalMachine, RegistryValueKind.String,
                @"\SOFTWARE\Inspiration Matters\NordaVo\Player\Default\Paths\Config", folder);
            // Once the config path is set, Top reads 0.5 and not the 0.1 held in memory.
            Assert.Equal("0.5", Get("TilingConfig", "Top"));

            Set("TilingConfig", "Left", "-0.25");
            Set("TilingConfig", "Enabled", "True");
            // Tile values are stored shifted by a half: Left -0.25 is written as 0.25 and Top 0.5
            // as 1.
            var tile = XElement.Load(Path.Combine(folder, "PlayerConfig.xml")).Element("channel").Element("data").Element("tilePos");
            Assert.Equal("0.25", tile.Attribute("left").Value);
            Assert.Equal("1", tile.Attribute("top").Value);
            Assert.Equal("-0.25", Get("TilingConfig", "Left"));
            Assert.Equal("True", Get("TilingConfig", "Enabled"));
        }

        [Fact]
        public void ScreenConfigKeepsItsSettingsAndReadsTheMonitorsEdid()
        {
            Set("ScreenConfig", "ResolutionX", "1920");
            Assert.Equal("1920", Get("ScreenConfig", "ResolutionX"));
            // FPS is 60 without being set.
            Assert.Equal("60", Get("ScreenConfig", "FPS"));

            string edid = Path.Combine(Programs.TempFolder(), "monitor.edid");
            File.WriteAllBytes(edid, EDIDDataTests.Block());
            // The variable stays set for the rest of the process, and the module reads the monitor
            // data from this file.
            Environment.SetEnvironmentVariable("EDID_FILE", edid);
            Assert.Equal("True", Get("ScreenConfig", "HasEDID"));
            Assert.Equal("1080", Get("ScreenConfig", "AutoHeight"));
            // The values come from the block that EDIDDataTests decodes: 1080 lines and a 23-inch
            // diagonal.
            Assert.Equal("23", Get("ScreenConfig", "PhysicalDiagonal"));
            Assert.Equal("PANEL", Get("ScreenConfig", "MonitorName"));
            // Name stays the generic monitor name, while MonitorName comes from the EDID.
            Assert.Equal("Generic PnP Monitor", Get("ScreenConfig", "Name"));
        }
    }
}
