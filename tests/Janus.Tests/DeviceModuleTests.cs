/*
 * Drives device and program configuration modules through Set, Get and Execute calls: audio and
 * sound volume, serial settings and protocol files, live media channels and power options, plus
 * one test through a WinConfig client. Several tests also check outside the module's replies: the
 * serial test queries a machine manager on a local HTTP port, the protocol test writes a registry
 * path the module reads, and the power test inspects WindowsController.Requests. Each test sets
 * values and reads them back, so the expected numbers follow from the module's conversions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using CALLABEX.IS.Janus.ConfigModuleManager;
using CALLABEX.IS.Janus.WinConfigService;
using Mentalis.Utilities;
using Microsoft.Win32;
using SharedTypes;
using Xunit;

namespace Janus.Tests
{
    /// <summary>
    /// The modules of devices and other programs, with their stand-ins.
    /// </summary>
    [Collection("player")]
    public class DeviceModuleTests : ModuleCalls
    {
        [Fact]
        public void AudioVolumeIsClampedAndShownAsPercent()
        {
            // 70000 is above 65535, the top of the range, so the volume is expected to come back
            // clamped to 65535.
            Set("AudioConfig", "Volume", "70000");
            Assert.Equal("65535", Get("AudioConfig", "Volume"));
            // 50 percent of 65535 is 32767.5, stored as 32767; read back, 32767 * 100 / 65535 is
            // 49.999, shown as 49, so both directions drop the fraction.
            Set("AudioConfig", "VolumePercent", "50");
            Assert.Equal("32767", Get("AudioConfig", "Volume"));
            Assert.Equal("49", Get("AudioConfig", "VolumePercent"));
            // A negative percent is expected to clamp to a volume of 0.
            Set("AudioConfig", "VolumePercent", "-5");
            Assert.Equal("0", Get("AudioConfig", "Volume"));
            Set("AudioConfig", "Muted", "True");
            Assert.Equal("True", Get("AudioConfig", "Muted"));
            Assert.Equal("Speakers (Realtek HD Audio output)", Get("AudioConfig", "DeviceNames"));
        }

        [Fact]
        public void SoundVolumeAndMuteAreKept()
        {
            Set("SoundConfig", "Volume", "45");
            Set("SoundConfig", "Muted", "True");
            // Allows the read-back volume to be one lower than the 45 that was set.
            Assert.InRange(int.Parse(Get("SoundConfig", "Volume")), 44, 45);
            Assert.Equal("True", Get("SoundConfig", "Muted"));
        }

        [Fact]
        public void SerialSettingsGoToTheMachineManagerByName()
        {
            Set("Rs232Control", "BaudRate", "19200");
            Set("Rs232Control", "StopBits", "Two");
            Set("Rs232Control", "Parity", "Even");
            Set("Rs232Control", "FlowControlRts", "Handshake");
            Assert.Equal("19200", Get("Rs232Control", "BaudRate"));
            Assert.Equal("Two", Get("Rs232Control", "StopBits"));
            Assert.Equal("Even", Get("Rs232Control", "Parity"));
            Assert.Equal("Handshake", Get("Rs232Control", "FlowControlRts"));
            using (var client = new System.Net.WebClient())
            {
                // The machine manager's own HTTP endpoint is expected to report StopBits as "2"
                // for the "Two" set above.
                Assert.Equal("2", client.DownloadString("http://127.0.0.1:25002/configcommand.html?StopBits"));
            }
        }

        [Fact]
        public void SerialProtocolsComeFromTheResourcesFolder()
        {
            // Written through to the registry files at once: the machine manager stand-in, another process, reads it too.
            using (RegistryKey paths = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\DorlaVia\NordaVo\MachineManager\Default\Paths"))
            {
                paths.SetValue("Resources", Programs.TempFolder());
                paths.Flush();
            }
            // The file name is sent first, then the content; the upload's reply is expected to end
            // with that name.
            Execute("Rs232Control", "UploadProtocolFileName", "Displays.xml");
            Assert.EndsWith("Displays.xml", Execute("Rs232Control", "UploadProtocolFile", "<protocols><protocol id=\"Generic 9600\"/><protocol id=\"Panel\"/></protocols>"));
            // Protocol ids come back in file order, joined by ';' with no trailing separator.
            Assert.Equal("Generic 9600;Panel", Execute("Rs232Control", "GetProtocols", ""));
            Execute("Rs232Control", "SetActiveProtocol", "Generic 9600");
            Assert.Equal("Generic 9600", Execute("Rs232Control", "GetActiveProtocol", ""));

            // A name reaching outside the folder through ".." is expected to give an empty reply
            // to the upload.
            Execute("Rs232Control", "UploadProtocolFileName", "../outside.xml");
            Assert.Equal(string.Empty, Execute("Rs232Control", "UploadProtocolFile", "<protocols/>"));
        }

        [Fact]
        public void LiveMediaChannelsAreKeptAsProvidersAndTvFormatsDefaultToNtsc()
        {
            // The default format is compared as NTSC's integer value written as text.
            Assert.Equal(((int)TVFormat.NTSC).ToString(), Get("LiveMediaConfig", "ChannelsCompositeTVFormat"));
            Assert.Equal("False", Get("LiveMediaConfig", "IsOsprey240Present"));

            // Serialized with the same XmlSerializer type the reply is parsed with below.
            var channels = new NetworkMediaChannelsList { new NetworkMediaChannel { ChannelName = "News", IP = "239.1.1.1", Port = 5000 } };
            var text = new StringWriter();
            new XmlSerializer(typeof(NetworkMediaChannelsList)).Serialize(text, channels);
            Execute("LiveMediaConfig", "SetNetworkMediaChannels", text.ToString());

            var read = (NetworkMediaChannelsList)new XmlSerializer(typeof(NetworkMediaChannelsList)).Deserialize(
                new StringReader(Execute("LiveMediaConfig", "GetNetworkMediaChannels", "")));
            Assert.Equal("239.1.1.1", Assert.Single(read).IP);
            // The u suffix makes the expected value unsigned, to compare with Port.
            Assert.Equal(5000u, read[0].Port);
            // Mono's emulated registry gives key names in lower case.
            Assert.Equal("news;", Get("LiveMediaConfig", "GetChannelNames").ToLowerInvariant());
        }

        [Fact]
        public void PowerKeepsTheRebootTimeAndAsksTheOsForTheOption()
        {
            // Given a date and time, only hour and minute are expected back, as HH:mm; a bare time
            // is accepted too.
            Set("PowerConfig", "Time", "01/01/2000 14:05");
            Assert.Equal("14:05", Get("PowerConfig", "Time"));
            Set("PowerConfig", "Time", "16:00");
            Assert.Equal("16:00", Get("PowerConfig", "Time"));

            Execute("PowerConfig", "Restart", "Hibernate");
            // The chosen option is checked through the text WindowsController records for the
            // request.
            Assert.Contains("Hibernate forced", WindowsController.Requests);
            // "reboot" is not an accepted option and is expected to fail as
            // TargetInvocationException.
            Assert.Throws<System.Reflection.TargetInvocationException>(() => Execute("PowerConfig", "Restart", "reboot"));
        }

        [Fact]
        public void ActiveAudioDeviceIsKeptByTheLocalUserInfoAgent()
        {
            // Goes through the WinConfig client directly; setting ActiveDevice is expected to
            // reply "True", and reading it back gives the device name.
            var client = WinConfigServiceTests.Client();
            var set = client.SetConfig(new List<ConfigModuleParameters> { new ConfigModuleParameters {
                ModuleName = "AudioConfig", ParamValues = new Dictionary<string, string> { { "ActiveDevice", "USB Speakers" } } } });
            Assert.Equal("True", set[0].ParamValues["ActiveDevice"]);
            var get = client.GetConfig(new List<ConfigModuleRequestParameters> { new ConfigModuleRequestParameters { ModuleName = "AudioConfig", Params = new List<string> { "ActiveDevice" } } });
            Assert.Equal("USB Speakers", get[0].ParamValues["ActiveDevice"]);
        }
    }
}
