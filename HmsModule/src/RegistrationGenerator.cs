using System.Xml.Linq;
using HealthMonitoringService.Properties;
using log4net;
using RMSClient;
using RMSClient.XMLStructs;

namespace HmsModule
{
    /// <summary>
    /// The player and display assets to register.
    /// </summary>
    public static class RegistrationGenerator
    {
        /// <summary>
        /// The player as the asset file describes it, of the given asset type; null without the file.
        /// </summary>
        public static Asset GeneratePlayerRegistration(string assetFile, string assetTypeKey)
        {
            var asset = (Asset)RmsXmlLoader.LoadFromFile(assetFile, typeof(Asset));
            if (asset != null)
            {
                asset.AssetTypeKey = assetTypeKey;
            }
            return asset;
        }

        /// <summary>
        /// The display as the device driver's displayinfo command describes it (type, name, manufacturer, model,
        /// serial number and volume range); null when the device driver does not answer.
        /// </summary>
        public static Asset GenerateDisplayRegistration(ILog logger, LevelData levelData, ref string displayType)
        {
            string reply = WebRequestHelper.GetUrl(Settings.Default.DeviceDriverHttp + DriverCommands.DeviceDriverCmd + "displayinfo", "Failed to Contact Device Driver Server", logger);
            if (string.IsNullOrEmpty(reply))
            {
                return null;
            }
            XElement info = XElement.Parse(reply);
            displayType = (string)info.Element("type");
            XElement volume = info.Element("volume");
            if (volume != null)
            {
                levelData.Min = (string)volume.Attribute("min");
                levelData.Max = (string)volume.Attribute("max");
                levelData.Step = (string)volume.Attribute("step");
                levelData.HasValue = true;
            }
            var metadata = new MetadataValues();
            metadata.Metadatavalues.Add(MetadataGenerator.GetNewValue("Display Type", "Display-Type", displayType, RmsMetaDataTypes.MetaDataType_String));
            return new Asset
            {
                ClientKey = "display",
                Name = (string)info.Element("name"),
                AssetTypeKey = displayType,
                ManufacturerName = (string)info.Element("manufacturer"),
                ModelName = (string)info.Element("model"),
                SerialNumber = (string)info.Element("serialNumber"),
                Metadata = metadata
            };
        }
    }
}
