/*
 * Declares the contract the module layer calls through: TV formats for each input, detection of
 * hardware video devices, writing default registry entries, and reading or replacing network media
 * channels as serialized strings.
 */
using CALLABEX.HardwareDetectionCOMLib;


namespace LiveMediaConfigModuleLibrary
{
    public interface ILiveMediaConfigService
    {
        uint ChannelsComponentTVFormat { get; set; }
        uint ChannelsCompositeTVFormat { get; set; }
        uint ChannelsSVideoTVFormat { get; set; }

        IDeviceInfoList GetHardwareDeviceList();

        void CheckDefaultRegistryEntries();
        string GetNetworkMediaChannels();
        string GetChannelNames();
        void SetNetworkMediaChannels(string serializedChannels);
    }
}
