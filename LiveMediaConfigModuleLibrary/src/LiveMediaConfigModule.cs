/*
 * Thin facade over the injected ILiveMediaConfigService, which Unity must set before any member is
 * used. The three TV format properties and the channel calls pass straight through. The methods
 * that return a string give back an empty string instead of a result, and their options arguments
 * are not read. Default registry entries are written only after a scan of the detected video input
 * devices finds the Osprey-240e device name.
 */
using System.Linq;
using Unity;
using CALLABEX.HardwareDetectionCOMLib;


namespace LiveMediaConfigModuleLibrary
{
    public class LiveMediaConfigModule
    {
        /// <summary>
        /// Matched as a substring of each detected device name, so a device whose name merely
        /// contains this text also counts.
        /// </summary>
        const string OspreyHardwareName = "Osprey-240e Video Device 1";

        [Dependency]
        public ILiveMediaConfigService LiveMediaConfig { get; set; }

        public uint ChannelsComponentTVFormat
        {
            get { return LiveMediaConfig.ChannelsComponentTVFormat; }
            set { LiveMediaConfig.ChannelsComponentTVFormat = value; }
        }

        public uint ChannelsCompositeTVFormat
        {
            get { return LiveMediaConfig.ChannelsCompositeTVFormat; }
            set { LiveMediaConfig.ChannelsCompositeTVFormat = value; }
        }

        public uint ChannelsSVideoTVFormat
        {
            get { return LiveMediaConfig.ChannelsSVideoTVFormat; }
            set { LiveMediaConfig.ChannelsSVideoTVFormat = value; }
        }

        /// <summary>
        /// Hardware detection runs again on every read; nothing is cached.
        /// </summary>
        public bool IsOsprey240Present { get { return GetIsOsprey240Present(); } }


        /// <summary>
        /// Without a matching device no defaults are written; the result is empty either way.
        /// </summary>
        public string CheckDefaultRegistryEntries(string options)
        {
            if (IsOsprey240Present)
            {
                LiveMediaConfig.CheckDefaultRegistryEntries();
            }
            return string.Empty;
        }

        public string GetChannelNames
        {
            get { return (LiveMediaConfig.GetChannelNames()); }
        }
     
       public string GetNetworkMediaChannels(string options)
        {
            return LiveMediaConfig.GetNetworkMediaChannels ();
        }


        public string SetNetworkMediaChannels(string serializedChannels)
        {
            LiveMediaConfig.SetNetworkMediaChannels(serializedChannels);
            return string.Empty;
        }


        private bool GetIsOsprey240Present()
        {
            bool isOsprey240Discovered = false;
            IDeviceInfoList hardwareDeviceList = LiveMediaConfig.GetHardwareDeviceList();

            // Stops at the first match; an empty device list yields false.
            for (int index = 0; index < hardwareDeviceList.Count; index++)
            {
                IDeviceInfo deviceInfo = hardwareDeviceList.GetItem(index);
                
                if (deviceInfo.Name.Contains(OspreyHardwareName)) // Use Contains to determine if we have found the required device
                {
                    isOsprey240Discovered = true;
                    break;
                }
            }
            return isOsprey240Discovered;
        }
    }
}
