/*
 * Drives the network and RMS modules through a ModuleManager. Network settings are set on one
 * module instance and read back from a module loaded by a second manager, so the values must come
 * from the system rather than from the first instance. The RMS test points its module at a file in
 * a temporary folder and then reads what the property sets wrote there.
 */
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using CALLABEX.IS.Janus.ConfigModuleManager;
using Xunit;

namespace Janus.Tests
{
    public class NetworkModuleTests
    {
        readonly string registry = Programs.Registry;
        readonly ModuleManager manager = new ModuleManager();

        [Fact]
        public void NetworkSettingsAreAppliedThroughWmiAndReadBack()
        {
            object network = manager.GetModuleByNameLoadIfRequired("NetworkConfig");
            manager.SetModulePropertyValueFromText(network, "SecondaryDNS", "192.0.2.53");
            manager.SetModulePropertyValueFromText(network, "IP", "192.0.2.77");
            // Setting runs through reflection, so the module's NotSupportedException for
            // MacAddress arrives as the inner exception.
            Assert.Equal("NotSupportedException", Assert.ThrowsAny<System.Exception>(() => manager.SetModulePropertyValueFromText(network, "MacAddress", "x")).InnerException.GetType().Name);

            object again = new ModuleManager().GetModuleByNameLoadIfRequired("NetworkConfig");
            Assert.Equal("192.0.2.77", manager.GetModulePropertyValueText(again, "IP"));
            Assert.Equal("192.0.2.53", manager.GetModulePropertyValueText(again, "SecondaryDNS"));
            // PrimaryDNS was not set, so both instances report the same value.
            Assert.Equal(manager.GetModulePropertyValueText(network, "PrimaryDNS"), manager.GetModulePropertyValueText(again, "PrimaryDNS"));
        }

        [Fact]
        public void PingAnswersWithTheStatusNames()
        {
            byte[] data = null;
            object network = manager.GetModuleByNameLoadIfRequired("NetworkConfig");
            Assert.Equal("Unreachable", manager.PerformExecuteSingleFunction(network, "Ping", "", ref data));
            Assert.Equal("Error", manager.PerformExecuteSingleFunction(network, "Ping", "0.0.0.0", ref data));
            Assert.Equal("Success", manager.PerformExecuteSingleFunction(network, "Ping", "127.0.0.1", ref data));
        }

        [Fact]
        public void RmsSettingsAreKeptInTheirFileWithDefaultNames()
        {
            byte[] data = null;
            string file = Path.Combine(Programs.TempFolder(), "RmsConfig.xml");
            object rms = manager.GetModuleByNameLoadIfRequired("RmsConfigView");
            // SetFilename is called before any setting, so the values below are kept in this file.
            manager.PerformExecuteSingleFunction(rms, "SetFilename", file, ref data);
            Assert.Equal("client", manager.GetModulePropertyValueText(rms, "UserName"));

            manager.SetModulePropertyValueFromText(rms, "ServerAddress", "http://127.0.0.1:8090/rms");
            // An empty client name is saved as this machine's host name.
            manager.SetModulePropertyValueFromText(rms, "ClientName", "");
            manager.SetModulePropertyValueFromText(rms, "RmsEnabled", "True");

            string saved = File.ReadAllText(file);
            Assert.Contains("<serverurl>http://127.0.0.1:8090/rms</serverurl>", saved);
            Assert.Contains("<clientname>" + Dns.GetHostName() + "</clientname>", saved);
            // The file keeps the flag in lower case, while the module reports it as True.
            Assert.Contains("<enabled>true</enabled>", saved);
            Assert.Equal("True", manager.GetModulePropertyValueText(rms, "RmsEnabled"));
        }
    }
}
