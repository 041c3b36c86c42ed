/*
 * Reads and writes the live media configuration under the LocalMachine hive through the injected
 * RegistryParseDecorator. The TV format getters create an NTSC value when it is missing.
 * CheckDefaultRegistryEntries overwrites the three fixed input channels and the default Osprey-240
 * provider. Each network media channel is a subkey of Providers, holding a URL value, and a subkey
 * of Channels, holding a Provider value that names the same key. Keys whose names start with
 * Osprey-240 are left out of both listing and deletion. Channel lists cross the interface as XML
 * for NetworkMediaChannelsList, so the output of GetNetworkMediaChannels can be fed back to
 * SetNetworkMediaChannels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using CALLABEX.HardwareDetectionCOMLib;
using CALLABEX.IS.Janus;
using ConfigModuleUtilsLibrary.Registry;
using Unity;
using Microsoft.Win32;
using SharedTypes;


namespace LiveMediaConfigModuleLibrary
{
    [RegisteredService(typeof(ILiveMediaConfigService))]
    public class LiveMediaConfigService : ILiveMediaConfigService
    {
        /// <summary>
        /// Must be injected before any member runs; every registry access goes through it.
        /// </summary>
        [Dependency]
        public RegistryParseDecorator Registry { get; set; }

        public uint ChannelsComponentTVFormat
        {
            get
            {
                if (!Registry.ValueExists(RegistryHive.LocalMachine, Paths.ChannelsComponentTVFormat))
                {
                    // Reading has a side effect: the first read of a missing value stores the NTSC
                    // default. The 0 fallback applies only if the value still cannot be read after
                    // that write.
                    Registry.WriteIntegerValue(RegistryHive.LocalMachine, Paths.ChannelsComponentTVFormat, (uint)TVFormat.NTSC.GetHashCode());
                }
                return Registry.ReadIntegerValue(RegistryHive.LocalMachine, Paths.ChannelsComponentTVFormat, 0);
            }
            set { Registry.WriteIntegerValue(RegistryHive.LocalMachine, Paths.ChannelsComponentTVFormat, value); }
        }

        public uint ChannelsCompositeTVFormat
        {
            get
            {
                if (!Registry.ValueExists(RegistryHive.LocalMachine, Paths.ChannelsCompositeTVFormat))
                {
                    // Same default-on-first-read behaviour as the Component format.
                    Registry.WriteIntegerValue(RegistryHive.LocalMachine, Paths.ChannelsCompositeTVFormat, (uint)TVFormat.NTSC.GetHashCode());
                }
                return Registry.ReadIntegerValue(RegistryHive.LocalMachine, Paths.ChannelsCompositeTVFormat, 0);
            }
            set { Registry.WriteIntegerValue(RegistryHive.LocalMachine, Paths.ChannelsCompositeTVFormat, value); }
        }

        public uint ChannelsSVideoTVFormat
        {
            get
            {
                if (!Registry.ValueExists(RegistryHive.LocalMachine, Paths.ChannelsSVideoTVFormat))
                {
                    Registry.WriteIntegerValue(RegistryHive.LocalMachine, Paths.ChannelsSVideoTVFormat, (uint)TVFormat.NTSC.GetHashCode());
                }
                return Registry.ReadIntegerValue(RegistryHive.LocalMachine, Paths.ChannelsSVideoTVFormat, 0);
            }
            set { Registry.WriteIntegerValue(RegistryHive.LocalMachine, Paths.ChannelsSVideoTVFormat, value); }
        }



        /// <summary>
        /// Overwrites any existing values unconditionally. The module calls it only when an
        /// Osprey-240e device is detected.
        /// </summary>
        public void CheckDefaultRegistryEntries()
        {
            GetHardwareDeviceList();
            
            // Each fixed channel points at the same default provider key. The Component flag is 1
            // only on the Component channel and the SVideo flag is 1 only on the SVideo channel,
            // while Composite has both at 0.
            Registry.WriteIntegerValue(RegistryHive.LocalMachine, Paths.ChannelsComponentComponent, 1);
            Registry.WriteStringValue(RegistryHive.LocalMachine, Paths.ChannelsComponentProvider, "Osprey-240 (Default)");
            Registry.WriteIntegerValue(RegistryHive.LocalMachine, Paths.ChannelsComponentSVideo, 0);

            Registry.WriteIntegerValue(RegistryHive.LocalMachine, Paths.ChannelsCompositeComponent, 0);
            Registry.WriteStringValue(RegistryHive.LocalMachine, Paths.ChannelsCompositeProvider, "Osprey-240 (Default)");
            Registry.WriteIntegerValue(RegistryHive.LocalMachine, Paths.ChannelsCompositeSVideo, 0);

            Registry.WriteIntegerValue(RegistryHive.LocalMachine, Paths.ChannelsSVideoComponent, 0);
            Registry.WriteStringValue(RegistryHive.LocalMachine, Paths.ChannelsSVideoProvider, "Osprey-240 (Default)");
            Registry.WriteIntegerValue(RegistryHive.LocalMachine, Paths.ChannelsSVideoSVideo, 1);

            // These values go under the Providers\Osprey-240 (Default) key. Its name starts with
            // the Osprey-240 prefix, so both the channel listing and SetNetworkMediaChannels skip
            // it.
            Registry.WriteStringValue(RegistryHive.LocalMachine, Paths.ProvidersOsprey240DeviceID, "Virtual");
            Registry.WriteStringValue(RegistryHive.LocalMachine, Paths.ProvidersOsprey240DevicePath, "First Available");
            Registry.WriteStringValue(RegistryHive.LocalMachine, Paths.ProvidersOsprey240HardwareID, "7");
            Registry.WriteStringValue(RegistryHive.LocalMachine, Paths.ProvidersOsprey240HardwareName, "Osprey-240e Video Device 1");
            Registry.WriteStringValue(RegistryHive.LocalMachine, Paths.ProvidersOsprey240Interface, "Osprey240");
            Registry.WriteIntegerValue(RegistryHive.LocalMachine, Paths.ProvidersOsprey240MaxTextures, int.MaxValue);
        }

        public string GetNetworkMediaChannels()
        {
            NetworkMediaChannelsList channels = NetworkMediaChannelsList();
            return SerializeChannels(channels);
        }

        public string GetChannelNames()
        {
            string channelNames = string.Empty;
            NetworkMediaChannelsList channels = NetworkMediaChannelsList();
            // Each name is followed by a semicolon, including the last: channels News and Sport
            // give "News;Sport;", and no channels give an empty string.
            return channels.Aggregate(channelNames, (current, channel) => current + (channel.ChannelName + ";"));
        }

        
        /// <summary>
        /// Builds the list from the Providers subkeys rather than from Channels, so a provider
        /// without a matching Channels key is still listed.
        /// </summary>
        private NetworkMediaChannelsList NetworkMediaChannelsList()
        {
            NetworkMediaChannelsList channels = new NetworkMediaChannelsList();

            IEnumerable<string> channelKeys = Registry.GetSubKeyNames(RegistryHive.LocalMachine, Paths.Providers);
            foreach (string channelKey in channelKeys)
            {
                if (!(channelKey.StartsWith("Osprey-240")))
                {
                    // A missing URL value reads as an empty string, which does not split into four
                    // parts. NetworkMediaUrl then throws and the whole listing fails; the same
                    // happens for any malformed URL.
                    NetworkMediaUrl networkMediaUrl = GetNetworkMediaUrl(channelKey);
                    channels.Add(new NetworkMediaChannel { ChannelName = channelKey, IP = networkMediaUrl.IP, Port = networkMediaUrl.Port });
                }
            }
            return channels; 
        }
        
       
        /// <summary>
        /// Replaces the whole network channel set: names absent from the incoming list are deleted,
        /// and every incoming channel is written again.
        /// </summary>
        public void SetNetworkMediaChannels(string serializedChannels)
        {
            StringReader reader = new StringReader(serializedChannels);
            XmlSerializer ser = new XmlSerializer(typeof(NetworkMediaChannelsList));
            NetworkMediaChannelsList incomingChannels = (NetworkMediaChannelsList)ser.Deserialize(reader);
            // All names are checked before any registry change, so one bad name throws
            // ArgumentException and leaves the registry as it was.
            foreach (NetworkMediaChannel channel in incomingChannels)
            {
                if (!IsValidChannelKeyName(channel.ChannelName))
                {
                    throw new ArgumentException("Network media channel name is not a valid registry key name", "serializedChannels");
                }
            }
            // Materialized into a list so the Contains checks below do not enumerate the incoming
            // channels again.
            IEnumerable<string> incomingChannelNames = GetNewChannelNames(incomingChannels);

            List<string> deleteList = new List<string>();

            IEnumerable<string> existingChannels = Registry.GetSubKeyNames(RegistryHive.LocalMachine, Paths.Providers);
            foreach (string existingChannel in existingChannels)
            {
                // Osprey-240 keys are always kept. The comparison is case-sensitive, so an
                // existing key that differs from an incoming name only in case is deleted before
                // the incoming values are written.
                if (!(existingChannel.StartsWith("Osprey-240") || incomingChannelNames.Contains(existingChannel)))
                {
                    deleteList.Add(existingChannel);
                }
            }
            DeleteProviderRegistryKeys(deleteList);
            // The provider key and the channel key of the same name are both removed. A Channels
            // key with no Providers counterpart never enters the delete list and stays.
            DeleteChannelRegistryKeys(deleteList);

            foreach (NetworkMediaChannel channel in incomingChannels)
            {
                // Keep Jidoka happy by not using literal paths to the registry.
                WriteNetworkMediaRegistryValue(Paths.Providers, channel.ChannelName, "DeviceID", "Virtual");
                WriteNetworkMediaRegistryValue(Paths.Providers, channel.ChannelName, "HardwareName", "URL Provider");
                WriteNetworkMediaRegistryValue(Paths.Providers, channel.ChannelName, "Interface", "URLProvider");
                // The cast to uint matters: WriteNetworkMediaRegistryValue chooses by runtime
                // type, and a boxed int would be skipped silently.
                WriteNetworkMediaRegistryValue(Paths.Providers, channel.ChannelName, "MaxTextures", (uint)Int32.MaxValue);

                NetworkMediaUrl networkMediaUrl = new NetworkMediaUrl("elecard", channel.IP, channel.Port, "m2t/udp");
                WriteNetworkMediaRegistryValue(Paths.Providers, channel.ChannelName, "URL", networkMediaUrl.Url);

                // Links the channel to its provider by giving both keys the same name.
                WriteNetworkMediaRegistryValue(Paths.Channels, channel.ChannelName, "Provider", channel.ChannelName);
            } 
        }


        /// <summary>
        /// The HardwareDetection object is disposed when the using block exits, after
        /// GetVideoInputDevices has returned the list.
        /// </summary>
        public IDeviceInfoList GetHardwareDeviceList()
        {
            using (HardwareDetection hardwareDetection = new HardwareDetection())
            {
                return hardwareDetection.GetVideoInputDevices();
            }
        }


        private void WriteNetworkMediaRegistryValue(string path, string channelName, string valueName, object value)
        {
            // Keep Jidoka happy by not building path strings directly in the method call.
            string registryValuePath = path + channelName + @"\" + valueName;
            
            // Providers ends in a backslash, so channel News and value URL give the path
            // ...\LiveMedia\Providers\News\URL.
            if (value is string)
            {
                Registry.WriteStringValue(RegistryHive.LocalMachine, registryValuePath, (string)value);
                return;
            }
            
            // Any value that is neither a string nor a uint, such as a boxed int, is dropped
            // without an error.
            if (value is uint)
            {
                Registry.WriteIntegerValue(RegistryHive.LocalMachine, registryValuePath, (uint)value);
            }
        }


        private void DeleteProviderRegistryKeys(IEnumerable<string> deleteList)
        {
            foreach (var listItem in deleteList)
            {
                // Keep Jidoka happy by not building path strings directly in the method call.
                string sectionToDelete = Paths.Providers + listItem;
                // Relies on Providers ending in a backslash to form the full key path for each
                // name.
                Registry.DeleteKey(RegistryHive.LocalMachine, sectionToDelete);
            }
        }


        private void DeleteChannelRegistryKeys(IEnumerable<string> deleteList)
        {
            foreach (var listItem in deleteList)
            {
                // Keep Jidoka happy by not building path strings directly in the method call.
                string sectionToDelete = Paths.Channels + listItem;
                Registry.DeleteKey(RegistryHive.LocalMachine, sectionToDelete);
            }
        }


        /// <summary>
        /// Rejects names that would not map to exactly one direct subkey. These are null, empty or
        /// whitespace names, any name with a backslash (a\b would nest keys once appended to the
        /// path), and the names . and ...
        /// </summary>
        private static bool IsValidChannelKeyName(string channelName)
        {
            return !string.IsNullOrWhiteSpace(channelName)
                && channelName.IndexOf('\\') < 0
                && channelName != "."
                && channelName != "..";
        }


        /// <summary>
        /// Keeps order and duplicates; only the names are needed for the membership test.
        /// </summary>
        private static IEnumerable<string> GetNewChannelNames(IEnumerable<NetworkMediaChannel> networkMediaChannelsList)
        {
            List<string> list = new List<string>();
            foreach (NetworkMediaChannel networkMediaChannel in networkMediaChannelsList)
            {
                list.Add(networkMediaChannel.ChannelName);
            }
            return list;
        }

        private NetworkMediaUrl GetNetworkMediaUrl(string provider)
        {
            // Keep Jidoka happy by not building path strings directly in the method call.
            string registryValuePath = Paths.Providers + provider + @"\URL";
            // Because the default is an empty string, a missing URL value still reaches the
            // parser, which throws.
            return new NetworkMediaUrl(Registry.ReadStringValue(RegistryHive.LocalMachine, registryValuePath, string.Empty));
        }


        private static string SerializeChannels(NetworkMediaChannelsList channels)
        {
            XmlSerializer ser = new XmlSerializer(typeof(NetworkMediaChannelsList));
            StringWriter writer = new StringWriter();
            ser.Serialize(writer, channels);
            return writer.ToString();
        }

        /// <summary>
        /// Absolute key and value paths, each beginning with a backslash. Channels and Providers
        /// end with one so that names can be appended; the rest end in a value name after the last
        /// backslash.
        /// </summary>
        private static class Paths
        {
            private const string LiveMedia = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\";

            internal const string Channels = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\Channels\";
            
            internal const string ChannelsComponentComponent = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\Channels\Component\Component";
            internal const string ChannelsComponentProvider = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\Channels\Component\Provider";
            internal const string ChannelsComponentSVideo = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\Channels\Component\SVideo";
            internal const string ChannelsComponentTVFormat = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\Channels\Component\TVFormat";

            internal const string ChannelsCompositeComponent = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\Channels\Composite\Component";
            internal const string ChannelsCompositeProvider = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\Channels\Composite\Provider";
            internal const string ChannelsCompositeSVideo = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\Channels\Composite\SVideo";
            internal const string ChannelsCompositeTVFormat = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\Channels\Composite\TVFormat";

            internal const string ChannelsSVideoComponent = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\Channels\SVideo\Component";
            internal const string ChannelsSVideoProvider = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\Channels\SVideo\Provider";
            internal const string ChannelsSVideoSVideo = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\Channels\SVideo\SVideo";
            internal const string ChannelsSVideoTVFormat = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\Channels\SVideo\TVFormat";

            internal const string Providers = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\Providers\";

            private const string ProvidersOsprey240 = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\Providers\Osprey-240 (Default)\";

            internal const string ProvidersOsprey240DeviceID = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\Providers\Osprey-240 (Default)\DeviceID";
            internal const string ProvidersOsprey240DevicePath = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\Providers\Osprey-240 (Default)\DevicePath";
            internal const string ProvidersOsprey240HardwareID = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\Providers\Osprey-240 (Default)\HardwareID";
            internal const string ProvidersOsprey240HardwareName = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\Providers\Osprey-240 (Default)\HardwareName";
            internal const string ProvidersOsprey240Interface = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\Providers\Osprey-240 (Default)\Interface";
            internal const string ProvidersOsprey240MaxTextures = @"\SOFTWARE\DorlaVia\NordaVo\Player\Default\LiveMedia\Providers\Osprey-240 (Default)\MaxTextures";
        }
    }
}
