using System.Text;
using Microsoft.Win32;
using Xunit;

namespace Janus.Tests
{
    public class SerialControlTests : ModuleCalls
    {
        string Upload(string name, string contents)
        {
            byte[] data = null;
            Execute("SerialControl", "UploadProtocolFileName", name);
            return manager.PerformExecuteSingleFunction(manager.GetModuleByNameLoadIfRequired("SerialControl"), "UploadProtocolFile", Encoding.UTF8.GetBytes(contents), ref data);
        }

        [Fact]
        public void ProtocolFilesAreUploadedListedAndActivated()
        {
            new ConfigModuleUtilsLibrary.Registry.RegistryService().SetValue(RegistryHive.LocalMachine, RegistryValueKind.String,
                @"\SOFTWARE\DorlaVia\NordaVo\MachineManager\Default\Paths\Resources", Programs.TempFolder());
            Assert.Equal("Panel.xdd", Upload("Panel.xdd", "<device><inputs><input name=\"HDMI 1\"/><input name=\"VGA\"/></inputs></device>"));
            Assert.Equal("Panel", Execute("SerialControl", "GetProtocols", ""));
            Assert.Equal("HDMI 1;VGA", Execute("SerialControl", "Inputs", "Panel.xdd"));
            Assert.Contains("<input name=\"VGA\"/>", Execute("SerialControl", "GetXddInfo", "Panel.xdd"));

            Assert.Equal("False", Execute("SerialControl", "GetActive", ""));
            Assert.Equal("", Execute("SerialControl", "SetActiveProtocol", "Missing"));
            Assert.Equal("Panel", Execute("SerialControl", "SetActiveProtocol", "Panel"));
            Assert.Equal("True", Execute("SerialControl", "GetActive", ""));
            Assert.Equal("Panel", Execute("SerialControl", "GetActiveProtocol", ""));

            Assert.Equal("", Upload("../Outside.xdd", "<device/>"));
            Assert.Equal("", Upload("Notes.txt", "text"));
        }

        [Fact]
        public void PortSettingsAreKept()
        {
            Assert.Equal("9600", Get("SerialControl", "BaudRate"));
            Set("SerialControl", "BaudRate", "115200");
            Set("SerialControl", "StopBits", "1.5");
            Set("SerialControl", "UseXddSerialSettings", "1");
            Assert.Equal("115200", Get("SerialControl", "BaudRate"));
            Assert.Equal("1.5", Get("SerialControl", "StopBits"));
            Assert.Equal("1", Get("SerialControl", "UseXddSerialSettings"));
        }
    }
}
