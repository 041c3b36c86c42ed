/*
 * Holds a fixed set of three named local live media channels and lets callers read or change a
 * channel's TV format by its name.
 */
using System.Collections.ObjectModel;
using System.Windows;
using SilverlightCoreClasses;

namespace JanusViewModels
{
    public class LocalLiveMediaChannels : ObservableCollection<LocalLiveMediaChannel>
    {
        public LocalLiveMediaChannels()
        {
            this.Add(new LocalLiveMediaChannel("Component", 16, 0));
            this.Add(new LocalLiveMediaChannel("Composite", 16, 1));
            this.Add(new LocalLiveMediaChannel("SVideo", 16, 2));
        }

        /// <summary>
        /// A name that matches no channel is ignored without any error.
        /// </summary>
        public void SetTVFormat(string channelName, uint tvFormat)
        {
            LocalLiveMediaChannel channel = this.GetChannel(channelName);
            if (channel != null)
            {
                channel.TVFormat = tvFormat;
            }
        }

        public uint GetTVFormat(string channelName)
        {
            // Returns 0 when no channel has the given name, which a caller cannot tell apart from
            // a stored format of 0.
            uint result = 0;
            LocalLiveMediaChannel channel = this.GetChannel(channelName);
            if (channel != null)
            {
                result = channel.TVFormat;
            }

            return result;
        }

        /// <summary>
        /// Linear search by exact, case-sensitive name; the first match wins and null means no
        /// match.
        /// </summary>
        private LocalLiveMediaChannel GetChannel(string channelName)
        {
            LocalLiveMediaChannel result = null;
            foreach (LocalLiveMediaChannel channel in this)
            {
                if (channel.ChannelName == channelName)
                {
                    result = channel;
                    break;
                }
            }

            return result;
        }
    }
}
