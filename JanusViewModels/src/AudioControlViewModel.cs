/*
 * Holds the audio settings (active device, device list, mute, volume) as bindable properties
 * mapped to the AudioConfig server module through ServerModulePropertyMap attributes. The device
 * list arrives as one semicolon-separated string; setting it rebuilds an observable collection and
 * raises notices for the derived views. Muted and VolumePercent send each change to the server at
 * once unless PopulatingFromServer is set, so values loaded from the server are not sent back.
 * Save shows a feedback message that a 10-second DispatcherTimer later clears. The file also
 * defines event args carrying an AuthorizationType.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Xml.Serialization;
using System.Windows.Threading;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;

namespace JanusViewModels
{
    public class AudioControlViewModel : BasePageViewModel
    {
        /// <summary>
        /// These strings go to NotifyPropertyChanged, and for Muted and VolumePercent they are also
        /// the server key in SendSingleValueToServer, so they must match both the bound property
        /// names and the server's names.
        /// </summary>
        private static class PropertyNames
        {
            internal const string ActiveDevice = "ActiveDevice";
            internal const string DeviceNames = "DeviceNames";
            internal const string Muted = "Muted";
            internal const string VolumePercent = "VolumePercent";
            internal const string DeviceNameItemsFlatList = "DeviceNameItemsFlatList";
            internal const string DeviceNameItems = "DeviceNameItems";
        }

        /// <summary>
        /// Shared by every property map attribute and every server send in this class.
        /// </summary>
        private const string AudioConfigModuleName = "AudioConfig";

        [ServerModulePropertyMap(AudioConfigModuleName, "ActiveDevice")]
        public string ActiveDevice
        {
            get { return activeDevice; }
            set
            {
                // The equality guard stops PropertyChanged firing when a binding writes back the
                // value it already holds; unlike Muted and VolumePercent, this setter sends
                // nothing to the server.
                if (value == activeDevice)
                    return;

                activeDevice = value;
                NotifyPropertyChanged(PropertyNames.ActiveDevice);
            }
        }

        private string activeDevice;

        [ServerModulePropertyMap(AudioConfigModuleName, "DeviceNames")]
        public string DeviceNames
        {
            get { return deviceNames; }
            set
            {
                if (value == deviceNames)
                    return;

                deviceNames = value;
                // The collection is rebuilt before the notices go out, so bound views read the new
                // items.
                UpdateDeviceNameItems();
                NotifyDeviceNameProperties();
            }
        }

        private string deviceNames;

        public ObservableCollection<string> DeviceNameItems
        {
            get { return deviceNameItems; }
        }

        /// <summary>
        /// Read-only text form of the list, for example "Mic;;Speakers;" gives "Mic, Speakers".
        /// </summary>
        public string DeviceNameItemsFlatList
        {
            get
            {
                return GetDeviceNameItemsFlatList();
            }
        }

        private string GetDeviceNameItemsFlatList()
        {
            if (deviceNames == null) return string.Empty;

            string result = string.Empty;
            var items = deviceNames.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var item in items)
            {
                // Adds ", " after every item and then trims the last two characters; with no items
                // the result stays empty and the length check returns empty.
                result += item + ", ";
            }
            if (result.Length < 2) return string.Empty;
            return result.Remove(result.Length - 2);
        }

        /// <summary>
        /// The same instance is kept and only its contents change, so bindings to the collection
        /// stay attached.
        /// </summary>
        private ObservableCollection<string> deviceNameItems = new ObservableCollection<string>();

        private void UpdateDeviceNameItems()
        {
            // Cleared first, so a null DeviceNames leaves an empty list.
            deviceNameItems.Clear();
            if (deviceNames == null) return;
            var items = deviceNames.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var item in items)
            {
                deviceNameItems.Add(item);
            }
        }

        [ServerModulePropertyMap(AudioConfigModuleName, "Muted")]
        public bool Muted
        {
            get { return muted; }
            set
            {
                if (muted == value)
                    return;

                muted = value;
                NotifyPropertyChanged(PropertyNames.Muted);

                // The guard keeps values loaded from the server from being sent back; the value
                // goes out as "True" or "False".
                if (!PopulatingFromServer)
                    SendSingleValueToServer(AudioConfigModuleName, PropertyNames.Muted, muted.ToString());
            }
        }

        private bool muted;

        public string PageHelpLink
        {
            get
            {
                // Uses the host and port of the Silverlight application's source address, so the
                // help page comes from the server that served the app.
                string baseUrl = "http://" + System.Windows.Interop.SilverlightHost.Current.Source.Host+ ":" + System.Windows.Interop.SilverlightHost.Current.Source.Port;
                return baseUrl + @"/help/Content/Audio.htm";
            }
        }


        [ServerModulePropertyMap(AudioConfigModuleName, "VolumePercent")]
        public int VolumePercent
        {
            get { return volumePercent; }
            set
            {
                if (volumePercent == value)
                    return;

                volumePercent = value;
                NotifyPropertyChanged(PropertyNames.VolumePercent);

                // Same guard as Muted; a user change to 75 is sent as "75".
                if (!PopulatingFromServer)
                {
                    SendVolumeChanged();
                }
            }
        }

        private int volumePercent;

        private string applyFeedback;
        public string ApplyFeedback
        {
            get { return applyFeedback; }
            set
            {
                if (value == applyFeedback)
                    return;

                applyFeedback = value;
                NotifyPropertyChanged("ApplyFeedback");
            }
        }

        public override void Save()
        {
            base.Save();

            // Runs after base.Save and shows the device that was active at save time.
            ApplyFeedback = "The \'" + activeDevice + "\' audio device has been activated";

            // Each Save starts its own 10-second timer, and the tick handler stops that timer, so
            // it fires once.
            var timer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 10) };
            timer.Tick += FeedbackTimerTick;
            timer.Start();

        }
        private void FeedbackTimerTick(object sender, EventArgs e)
        {
            ApplyFeedback = string.Empty;

            // Stopping the sender ends this timer after its first tick.
            if (sender is DispatcherTimer)
            {
                ((DispatcherTimer) sender).Stop();
            }
        }

        protected override void AuthenticationChanged(bool authenticated)
        {
            base.AuthenticationChanged(authenticated);

            // Re-raises the device notices after a login change so that bound views refresh.
            NotifyDeviceNameProperties();
        }

        private void NotifyDeviceNameProperties()
        {
            // ActiveDevice is announced only when it holds a value.
            if (activeDevice != null)
                NotifyPropertyChanged("ActiveDevice");
            NotifyPropertyChanged("DeviceNameItems");
            NotifyPropertyChanged("DeviceNameItemsFlatList");
        }

        protected override RestartKind GetRequiredRestartKind()
        {
            // Tells the base class that these settings call for a reboot.
            return RestartKind.Reboot;
        }

        private void SendVolumeChanged()
        {
            SendSingleValueToServer(AudioConfigModuleName, PropertyNames.VolumePercent, volumePercent.ToString());
        }
    }

    /// <summary>
    /// Event data carrying one AuthorizationType, set only through the constructor.
    /// </summary>
    public class AuthorizationTypeEventArgs : EventArgs
    {
        public AuthorizationTypeEventArgs(SharedTypes.AuthorizationType authorizationType)
        {
            AuthorizationType = authorizationType;
        }

        public SharedTypes.AuthorizationType AuthorizationType { get; private set; }
    }

}
