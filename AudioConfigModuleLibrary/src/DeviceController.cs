/*
 * Keeps the list of playback device names found when the object is built, and reads or writes the
 * active device through a file exchange. Each get or set builds a small XML request in the shared
 * xmlDoc field, serializes it, writes it as a request file in a configured folder, and waits for a
 * response file to appear there. Getting returns the response text as it is, and setting discards
 * it. Because xmlDoc is replaced on each request, GetActiveDeviceXml must run before
 * GetXmlDocAsString.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using ConfigModuleUtilsLibrary.Registry;
using Unity;

namespace AudioConfigModuleLibrary
{
    public class DeviceController : IDeviceController
    {
        private const string RealtekHdAudio = "Realtek HD Audio";
        private const string SoundMapperPath = @"SOFTWARE\Microsoft\Multimedia\Sound Mapper";
        /// <summary>
        /// Read once per process from app settings, with a fixed folder used when the setting is
        /// missing.
        /// </summary>
        private static readonly string LocalUserInfoPath = new ConfigModuleUtilsLibrary.ConfigurationManagerService().AppSettings["LocalUserInfoPath"] ?? @"C:\Data\LocalUserInfo";

        private readonly List<string> deviceNames = new List<string>();
        private string defaultDevice;

        private XDocument xmlDoc;

        public DeviceController()
        {
            // Device names are captured only here, so devices added later are not listed until a
            // new instance is built.
            InitializeDeviceNames();
        }

        public string ActiveDevice
        {
            get
            {
                return GetActiveDevice();
            }

            set
            {
                SetActiveDevice(value);
            }
        }

        public string DefaultDevice => defaultDevice;

        public string DeviceNames => GetDeviceNames();

        [Dependency]
        public RegistryParseDecorator Registry { get; set; }

        private string GetActiveDevice()
        {
            XElement xmlReg = GetActiveDeviceXml();

            // The request names the Playback value under the sound mapper key and passes the
            // default device name as DefaultValue.
            xmlReg.Add(new XElement("Get",
                new XAttribute("Key", SoundMapperPath),
                new XAttribute("Name", "Playback"),
                new XAttribute("DefaultValue", RealtekHdAudio)));

            return ConnectToLocalUserInfo(GetXmlDocAsString());
        }

        private XElement GetActiveDeviceXml()
        {
            xmlDoc = new XDocument();
            var xmlReg = new XElement("ActiveDevice");
            xmlDoc.Add(xmlReg);
            return xmlReg;
        }

        private string GetDeviceNames()
        {
            // Joins the names with ';' and then drops the last separator, so ["A", "B"] becomes
            // "A;B;" and then "A;B", while an empty list stays an empty string.
            string deviceNames = this.deviceNames.Aggregate(string.Empty, (current, deviceName) => current + (deviceName + ';'));
            if (deviceNames.Length > 0)
            {
                deviceNames = deviceNames.Remove(deviceNames.Length - 1);
            }

            return deviceNames;
        }

        private string GetXmlDocAsString()
        {
            using (MemoryStream ms = new MemoryStream())
            using (var sw = new StreamWriter(ms, Encoding.ASCII))
            {
                xmlDoc.Save(sw);
                return Encoding.ASCII.GetString(ms.ToArray());
            }
        }

        private void InitializeDeviceNames()
        {
            deviceNames.Clear();
            defaultDevice = string.Empty;

            foreach (var device in AudioDeviceEnum.AudioDevices)
            {
                // Descriptions starting with "Primary" are left out. Of the rest, the last one
                // containing the default name becomes DefaultDevice, which stays empty when none
                // match.
                if (!device.Description.StartsWith("Primary"))
                {
                    deviceNames.Add(device.Description);

                    if (device.Description.Contains(RealtekHdAudio))
                    {
                        defaultDevice = device.Description;
                    }
                }
            }
        }

        private void SetActiveDevice(string activeDevice)
        {
            XElement xmlReg = GetActiveDeviceXml();

            xmlReg.Add(new XElement("Set",
                new XAttribute("Key", SoundMapperPath),
                new XAttribute("Name", "Playback"),
                new XAttribute("Value", activeDevice)));
            // The response is not read back for a set, so the caller gets no result.
            ConnectToLocalUserInfo(GetXmlDocAsString());
        }

        private static string ConnectToLocalUserInfo(string xml)
        {
            // The answer to an earlier request is removed first, so that only this request's answer is read.
            File.Delete(Path.Combine(LocalUserInfoPath, "LocalUserInfoResponse.xml"));
            using (var localUserInfoRequestFile = new StreamWriter(Path.Combine(LocalUserInfoPath, "LocalUserInfoRequest.xml")))
            {
                localUserInfoRequestFile.Write(xml);
            }

            // Polls every 50 ms with no timeout, so this blocks forever if no response file
            // appears.
            while (!File.Exists(Path.Combine(LocalUserInfoPath, "LocalUserInfoResponse.xml")))
            {
                Thread.Sleep(50);
            }

            using (var localUserInfoResponseFile = new StreamReader(Path.Combine(LocalUserInfoPath, "LocalUserInfoResponse.xml")))
            {
                return localUserInfoResponseFile.ReadToEnd();
            }
        }
    }
}
