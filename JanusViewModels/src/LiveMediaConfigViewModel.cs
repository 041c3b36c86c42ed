/*
 * Backs the live media configuration page. The TV format properties and IsOsprey240Present are
 * filled through the base class's server property mapping, and the three format values live inside
 * the localLiveMediaChannels object, not in fields of their own. The network channel list takes a
 * separate path: PopulateFromServer requests it, GetNetworkMediaChannelsComplete turns the
 * returned XML into channels, and the view edits that collection in place, including through
 * DeleteChannel. Save runs the base save first, then sends the non-empty channels back as XML
 * built by SerializeChannels.
 */
using System.Collections.Generic;
using System.Windows;

using CALLABEX.IS.Janus.WebConfigServiceConsumer;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;

using SharedTypes;

using SilverlightCoreClasses;

using System.IO;
using System.Xml.Serialization;


namespace JanusViewModels
{
    public class LiveMediaConfigViewModel : BasePageViewModel
    {
        private const string LiveMediaConfigModuleName = "LiveMediaConfig";

        private static class PropertyNames
        {
            internal const string ChannelsComponentTVFormat = "ChannelsComponentTVFormat";
            internal const string ChannelsCompositeTVFormat = "ChannelsCompositeTVFormat";
            internal const string ChannelsSVideoTVFormat = "ChannelsSVideoTVFormat";
            internal const string LocalLiveMediaChannels = "LocalLiveMediaChannels";
            internal const string NetworkMediaChannels = "NetworkMediaChannels";
            internal const string IsOsprey240Present = "IsOsprey240Present";
        }

        /// <summary>
        /// This mapping carries the value 0 while the format mappings give none. The setter does
        /// not compare with the old value, so every set raises a notification, even when the value
        /// is unchanged.
        /// </summary>
        [ServerModulePropertyMap(LiveMediaConfigModuleName, PropertyNames.IsOsprey240Present, 0)]
        public bool IsOsprey240Present
        {
            get
            {
                return isOsprey240Present;
            }

            set
            {
                isOsprey240Present = value;
                NotifyPropertyChanged(PropertyNames.IsOsprey240Present);
            }
        }

        #region Properties

        [ServerModulePropertyMap(LiveMediaConfigModuleName, PropertyNames.ChannelsComponentTVFormat)]
        public uint ChannelsComponentTVFormat
        {
            get
            {
                // The three format properties have no backing field of their own. They read and
                // write the matching entry in localLiveMediaChannels.
                return localLiveMediaChannels.GetTVFormat("Component");
            }
            set
            {
                // Setting the value already stored for that entry changes nothing and raises no
                // notification.
                if (value != localLiveMediaChannels.GetTVFormat("Component"))
                {
                    localLiveMediaChannels.SetTVFormat("Component", value);
                    NotifyPropertyChanged(PropertyNames.ChannelsComponentTVFormat);
                }
            }
        }

        [ServerModulePropertyMap(LiveMediaConfigModuleName, PropertyNames.ChannelsCompositeTVFormat)]
        public uint ChannelsCompositeTVFormat
        {
            get
            {
                return localLiveMediaChannels.GetTVFormat("Composite");
            }
            set
            {
                if (value != localLiveMediaChannels.GetTVFormat("Composite"))
                {
                    localLiveMediaChannels.SetTVFormat("Composite", value);
                    NotifyPropertyChanged(PropertyNames.ChannelsCompositeTVFormat);
                }
            }
        }

        [ServerModulePropertyMap(LiveMediaConfigModuleName, PropertyNames.ChannelsSVideoTVFormat)]
        public uint ChannelsSVideoTVFormat
        {
            get
            {
                return localLiveMediaChannels.GetTVFormat("SVideo");
            }
            set
            {
                if (value != localLiveMediaChannels.GetTVFormat("SVideo"))
                {
                    localLiveMediaChannels.SetTVFormat("SVideo", value);
                    NotifyPropertyChanged(PropertyNames.ChannelsSVideoTVFormat);
                }
            }
        }

        #region Non-Persistent Properties

        /// <summary>
        /// A plain auto-property with no change notification, so bindings are not told when it is
        /// reassigned.
        /// </summary>
        public LocalLiveMediaChannel CurrentLocalLiveMediaChannel
        {
            get;
            set;
        }

        public LocalLiveMediaChannels LocalLiveMediaChannels
        {
            get
            {
                return localLiveMediaChannels;
            }
            set
            {
                // Assigning the object already held raises nothing. The three format getters read
                // through this field, so after a null is assigned they throw until a new object is
                // set.
                if (value != localLiveMediaChannels)
                {
                    localLiveMediaChannels = value;
                    NotifyPropertyChanged(PropertyNames.LocalLiveMediaChannels);
                }
            }
        }

        public NetworkMediaChannels NetworkMediaChannels
        {
            get
            {
                return networkMediaChannels;
            }
            set
            {
                if (value != networkMediaChannels)
                {
                    networkMediaChannels = value;
                    NotifyPropertyChanged(PropertyNames.NetworkMediaChannels);
                }
            }
        }

        /// <summary>
        /// Returns TVFormatHelper.Names directly, with no copy or filtering.
        /// </summary>
        public IEnumerable<string> TVFormats
        {
            get
            {
                return TVFormatHelper.Names;
            }
        }

        #endregion //Non-Persistent Properties

        public string PageHelpLink
        {
            get
            {
                // The scheme is always http; only the host and port come from the page's own
                // source address.
                string helpBaseURL = "http://" + System.Windows.Interop.SilverlightHost.Current.Source.Host + ":" + System.Windows.Interop.SilverlightHost.Current.Source.Port;
                string pageHelpLink = helpBaseURL + "/help/Content/Livemedia.htm";
                return pageHelpLink;
            }
        }

        #endregion

        /// <summary>
        /// Both collections exist from construction, so the format getters and the channel handlers
        /// have objects to work on before any server data arrives.
        /// </summary>
        private LocalLiveMediaChannels localLiveMediaChannels = new LocalLiveMediaChannels();
        private NetworkMediaChannels networkMediaChannels = new NetworkMediaChannels();
        /// <summary>
        /// Takes an object so it can be called with any item. Anything that is not a
        /// NetworkMediaChannel, such as a LocalLiveMediaChannel, is ignored.
        /// </summary>
        public void DeleteChannel(object channelObject)
        {
            if (channelObject is NetworkMediaChannel)
            {
                NetworkMediaChannel networkMediaChannel = (NetworkMediaChannel)channelObject;
                // Empty channels are never removed from the list.
                if (!networkMediaChannel.IsEmpty)
                {
                    NetworkMediaChannels.Remove(networkMediaChannel);
                }
            }
        }

        /// <summary>
        /// The channel list is not one of the mapped properties, so it is sent by its own server
        /// call after base.Save. The null callback means the reply is not handled.
        /// </summary>
        public override void Save()
        {
            base.Save();

            RequestExecuteOnServer(LiveMediaConfigModuleName,
                                   "SetNetworkMediaChannels", 
                                   SerializeChannels(),
                                   string.Empty,
                                   null);
        }

        /// <summary>
        /// Any saved change on this page asks for a full reboot.
        /// </summary>
        protected override RestartKind GetRequiredRestartKind()
        {
            return RestartKind.Reboot;
        }

        protected override void PopulateFromServer()
        {
            // Without a network, neither the mapped properties nor the channel list are loaded.
            if (IsNetworkAvailable)
            {
                // The default-entry check is queued before the mapped properties are loaded, and
                // the channel list is requested last.
                RequestExecuteOnServer(LiveMediaConfigModuleName, "CheckDefaultRegistryEntries", string.Empty, string.Empty, null);
                base.PopulateFromServer();

                RequestExecuteOnServer(LiveMediaConfigModuleName, "GetNetworkMediaChannels", string.Empty, string.Empty, GetNetworkMediaChannelsComplete);
            }
        }

        /// <summary>
        /// Runs when the reply to GetNetworkMediaChannels arrives. It refills the edited collection
        /// in place instead of replacing it.
        /// </summary>
        private void GetNetworkMediaChannelsComplete(object sender, ExecuteCompletedEventArgs e)
        {
            // The list keeps one trailing entry, and loaded channels are inserted ahead of it.
            // Reset only runs when there is more than that one entry.
            if (NetworkMediaChannels.Count > 1)
                NetworkMediaChannels.Reset();

            // The reply text is the XML of a NetworkMediaChannelsList. Malformed XML makes
            // Deserialize throw here.
            using (StringReader stringReader = new StringReader(e.Result.Result))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(NetworkMediaChannelsList));
                NetworkMediaChannelsList networkMediaChannels = (NetworkMediaChannelsList)serializer.Deserialize(stringReader);
                // Each channel goes in at index Count - 1. With only the trailing entry present,
                // three channels land at 0, 1 and 2 in the order they were read, and the trailing
                // entry stays last.
                foreach (NetworkMediaChannel channel in networkMediaChannels)
                    NetworkMediaChannels.Insert(NetworkMediaChannels.Count - 1, channel);
            }
        }

        /// <summary>
        /// Builds the XML string that Save sends. It copies the non-empty channels into a fresh
        /// NetworkMediaChannelsList, so the collection the view edits is left untouched.
        /// </summary>
        private string SerializeChannels()
        {
            NetworkMediaChannelsList networkMediaChannelsList = new NetworkMediaChannelsList();
            // Empty channels, including the trailing placeholder, are left out of what gets saved.
            foreach (NetworkMediaChannel networkMediaChannel in NetworkMediaChannels)
                if (!networkMediaChannel.IsEmpty)
                    networkMediaChannelsList.Add(networkMediaChannel);

            XmlSerializer serializer = new XmlSerializer(typeof(NetworkMediaChannelsList));
            StringWriter sw = new StringWriter();

            // The XmlSerializer for NetworkMediaChannelsList is the same one
            // GetNetworkMediaChannelsComplete uses to read, so the saved text has the shape that
            // method parses.
            serializer.Serialize(sw, networkMediaChannelsList);

            return sw.ToString();
        }

        /// <summary>
        /// Backing field for IsOsprey240Present. It stays false until the mapped value is loaded.
        /// </summary>
        bool isOsprey240Present;
    }
}
