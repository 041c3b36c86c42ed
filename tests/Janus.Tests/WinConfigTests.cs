using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Text;
using CALLABEX.IS.Janus.ConfigModuleManager;
using CALLABEX.IS.Janus.WinConfigService;
using Microsoft.Win32;
using Xunit;

namespace Janus.Tests
{
    [CollectionDefinition("player")]
    public class PlayerCollection : ICollectionFixture<ServicesFixture> { }

    /// <summary>
    /// A log file of the LogRetriever's naming, in a folder that the registry names.
    /// </summary>
    public static class Logs
    {
        public const string Content = "<events><event>started</event></events>";

        public static void Write()
        {
            string folder = Programs.TempFolder();
            File.WriteAllText(Path.Combine(folder, "TestApp-Default-Events-2026-12-01.xml"), Content);
            // Flushed at once, so that the service process reads it too.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Inspiration Matters\NordaVo\TestApp\Default\Paths"))
            {
                key.SetValue("Logs", folder);
                key.Flush();
            }
        }

        public static string Unzip(byte[] data)
        {
            using (var zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (var reader = new StreamReader(zip))
                return reader.ReadToEnd();
        }
    }

    [Collection("player")]
    public class ModuleManagerTests
    {
        readonly string registry = Programs.Registry;
        readonly ModuleManager manager = new ModuleManager();

        [Fact]
        public void UnknownModulesAndPropertiesAreRefused()
        {
            Assert.Null(manager.GetModuleByNameLoadIfRequired("NoSuchModule"));
            Assert.Contains("Module not available",
                Assert.Throws<Exception>(() => manager.PerformGetConfig("<modules><module name=\"NoSuchModule\"></module></modules>")).Message);

            object netlinx = manager.GetModuleByNameLoadIfRequired("NetLinxConfig");
            Assert.Equal(string.Empty, manager.GetModulePropertyValueText(netlinx, "NoSuchProperty"));
            Assert.Throws<Exception>(() => manager.SetModulePropertyValueFromText(netlinx, "NoSuchProperty", "1"));
            // The registry service a module is given is not one of its properties.
            Assert.DoesNotContain("Registry", manager.GetAllPropertyNames(netlinx));

            byte[] data = null;
            Assert.Equal("Function is not available : Missing",
                Assert.Throws<Exception>(() => manager.PerformExecuteSingleFunction(netlinx, "Missing", "x", ref data)).Message);
        }
    }

    [Collection("player")]
    public class WinConfigServiceTests
    {
        readonly IWinConfig client;

        public WinConfigServiceTests()
        {
            client = Client();
        }

        /// <summary>
        /// A client on the endpoint and binding of the service's own config file.
        /// </summary>
        public static IWinConfig Client()
        {
            var config = ConfigurationManager.OpenMappedExeConfiguration(
                new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(ServicesFixture.ServiceFolder, ServicesFixture.ServiceExe + ".config") }, ConfigurationUserLevel.None);
            var serviceModel = ServiceModelSectionGroup.GetSectionGroup(config);
            var endpoint = serviceModel.Services.Services[0].Endpoints[0];
            var binding = new BasicHttpBinding();
            serviceModel.Bindings.BasicHttpBinding.Bindings[endpoint.BindingConfiguration].ApplyConfiguration(binding);
            return new ChannelFactory<IWinConfig>(binding, new EndpointAddress(endpoint.Address)).CreateChannel();
        }

        [Fact]
        public void ConfigurationJobsRunInTheService()
        {
            Assert.True(client.TestConnection());

            var set = client.SetConfig(new List<ConfigModuleParameters> { new ConfigModuleParameters {
                ModuleName = "TimesyncConfig", ParamValues = new Dictionary<string, string> { { "ID", "player-7" }, { "Nope", "1" } } } });
            Assert.Equal("True", set[0].ParamValues["ID"]);
            Assert.Equal("Property not known for the module", set[0].ParamValues["Nope"]);

            var named = client.GetConfig(new List<ConfigModuleRequestParameters> { new ConfigModuleRequestParameters { ModuleName = "TimesyncConfig", Params = new List<string> { "ID" } } });
            Assert.Equal("player-7", named[0].ParamValues["ID"]);
            var all = client.GetConfig(new List<ConfigModuleRequestParameters> { new ConfigModuleRequestParameters { ModuleName = "TimesyncConfig" } });
            Assert.True(all[0].ParamValues.ContainsKey("LocationFilter"));

            Assert.Contains("<timesyncstatus", client.Execute("TimesyncConfig", "GetStatus", "", "t").Result);
            Assert.Contains("<module name=\"TimesyncConfig\">", client.XmlDirectGetConfig("<modules/>"));
            Assert.Equal("True", client.XmlDirectSetConfig("<modules><module name=\"TimesyncConfig\"><param name=\"IDFilter\">p*</param></module></modules>"));
            Assert.Contains("GetStatus", client.XmlDirectExecute("<modules><module name=\"TimesyncConfig\"><param name=\"GetStatus\">x</param></module></modules>"));

            // An empty param sets empty text, and the next param still reaches the module; a text value comes back escaped.
            Assert.Equal("True", client.XmlDirectSetConfig("<modules><module name=\"TimesyncConfig\"><param name=\"IDFilter\"/><param name=\"LocationFilter\">L&amp;M</param></module></modules>"));
            Assert.Contains("<param name=\"LocationFilter\">L&amp;M</param>", client.XmlDirectGetConfig("<modules><module name=\"TimesyncConfig\"><param name=\"LocationFilter\"/></module></modules>"));
            Assert.Contains("<module name=\"TimesyncConfig\"></module>", client.XmlDirectExecute("<modules><module name=\"TimesyncConfig\"/></modules>"));
        }

        [Fact]
        public void WizardConfigReadsTheVersionFileAndKeepsTheWizardFlag()
        {
            Assert.Equal("True", client.Execute("WizardConfig", "ResetWizardAlreadyRunFlag", "", "t").Result);
            var wizard = client.GetConfig(new List<ConfigModuleRequestParameters> { new ConfigModuleRequestParameters {
                ModuleName = "WizardConfig", Params = new List<string> { "HasWizardAlreadyRun", "PackageVersion", "UseRebootLogging" } } })[0].ParamValues;
            Assert.Equal("True", wizard["HasWizardAlreadyRun"]);
            Assert.Equal("1.0.0", wizard["PackageVersion"]);
            Assert.Equal("True", wizard["UseRebootLogging"]);
        }

        [Fact]
        public void ExecuteReturnsBinaryResultsAndRefusesUnknownModules()
        {
            Logs.Write();
            var result = client.Execute("LogRetriever", "GetLogs", "TestApp,Events,2026-12-01", "t");
            Assert.Equal(Logs.Content, Logs.Unzip(result.DataStreamWin));
            Assert.Equal(string.Empty, client.ExecuteUpload("LogRetriever", "Upload", new byte[] { 1 }, "t").Result);
            Assert.Throws<FaultException>(() => client.Execute("NoSuchModule", "Run", "", "t"));
        }
    }
}
