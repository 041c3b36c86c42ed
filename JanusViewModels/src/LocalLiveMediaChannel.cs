using SilverlightCoreClasses;

namespace JanusViewModels
{
    /// <summary>
    /// A local video input of the live media card: its name, its input index and the TV format (an analog video
    /// standard) it is captured in.
    /// </summary>
    public class LocalLiveMediaChannel : SelectableObject
    {
        private uint tvFormat;

        public LocalLiveMediaChannel(string channelName, int tvFormat, int inputIndex)
        {
            ChannelName = channelName;
            this.tvFormat = (uint)tvFormat;
            InputIndex = inputIndex;
        }

        public string ChannelName { get; private set; }

        public int InputIndex { get; private set; }

        public uint TVFormat
        {
            get
            {
                return tvFormat;
            }
            set
            {
                tvFormat = value;
                NotifyPropertyChanged("TVFormat");
            }
        }
    }
}
