/*
 * Backs the RMS settings page: each settable property carries a ServerModulePropertyMap attribute
 * pairing the RmsConfigView module with a setting key, and every setter raises change
 * notifications. Setters also notify the computed flags SaveEnabled, TestEnabled and
 * AuthenticatedAndEnabled, because those have no setters of their own. Save runs the base save and
 * then, on a BackgroundWorker, the same Test call that a user can trigger. Test asks the server
 * module to run "Test" with the current address, and TestCompleted writes the reply into
 * ServerVersion.
 */
using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;
using System;
using System.ComponentModel;
using System.Windows;

namespace JanusViewModels
{
    public class RmsViewModel : BasePageViewModel
    {
        /// <summary>
        /// Holds the module name and setting keys that the property map attributes pair together.
        /// </summary>
        public static class RmsConsts
        {
            public const string RmsConfigModuleName = "RmsConfigView";
            public const string ServerAddress = "ServerAddress";
            public const string RmsEnabled = "RmsEnabled";
            public const string ClientName = "ClientName";
            public const string TimeSync = "TimeSync";
            public const string Password = "Password";
            public const string ServerVersion = "ServerVersion";
        }

        /// <summary>
        /// Backs RmsEnabled and feeds all three computed flags, so changing it must notify each of
        /// them.
        /// </summary>
        private bool enabled;
        private string serveraddress = string.Empty;
        private string clientname = string.Empty;
        private bool timesync;
        /// <summary>
        /// Starts as null. SaveEnabled uses IsNullOrEmpty, so null counts as no password entered.
        /// </summary>
        private string password;
        private string serverversion = string.Empty;


        public bool AuthenticatedAndEnabled
        {
            get { return Authenticated && enabled; }
        }

        /// <summary>
        /// True only when RMS is on and saving is allowed. With RMS on, that means authenticated
        /// with both an address and a password.
        /// </summary>
        public bool TestEnabled
        {
            get
            {
                return (enabled && SaveEnabled);
            }
        }

        public bool SaveEnabled
        {
            get
            {
                bool result;
                bool serverAddress = ServerAddress != string.Empty;
                bool passwordEntered = !string.IsNullOrEmpty(Password);

                // Example: authenticated, RMS on, address "" gives false. Adding an address and
                // password "x" gives true. When not authenticated, the result is false in every
                // case.
                result = Authenticated && serverAddress && passwordEntered != false && RmsEnabled;

                //Saving is always allowed when RMS is disabled.
                if (Authenticated && !RmsEnabled)
                {
                    result = true;;
                }

                return result;
            }
        }

        [CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels.ServerModulePropertyMap(RmsConsts.RmsConfigModuleName, RmsConsts.ServerAddress)]
        public string ServerAddress
        {
            get { return serveraddress; }
            set
            {
                serveraddress = value;
                // The computed flags that depend on this value are notified too, so bound controls
                // re-read them. Without this they would go stale.
                NotifyPropertyChanged("ServerAddress");
                NotifyPropertyChanged("SaveEnabled");
                NotifyPropertyChanged("TestEnabled");
            }
        }

        [CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels.ServerModulePropertyMap(RmsConsts.RmsConfigModuleName, RmsConsts.RmsEnabled)]
        public bool RmsEnabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                NotifyPropertyChanged("RmsEnabled");
                // Only changes to enabled are notified for AuthenticatedAndEnabled. Changes to
                // Authenticated are not raised here.
                NotifyPropertyChanged("AuthenticatedAndEnabled");
                NotifyPropertyChanged("SaveEnabled");
                NotifyPropertyChanged("TestEnabled");
            }
        }

        [CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels.ServerModulePropertyMap(RmsConsts.RmsConfigModuleName, RmsConsts.ClientName)]
        public string ClientName
        {
            get { return clientname; }
            set
            {
                clientname = value;
                NotifyPropertyChanged("ClientName");
            }
        }

        [CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels.ServerModulePropertyMap(RmsConsts.RmsConfigModuleName, RmsConsts.TimeSync)]
        public bool TimeSync
        {
            get { return timesync; }
            set
            {
                timesync = value;
                NotifyPropertyChanged("TimeSync");
            }
        }

        [CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels.ServerModulePropertyMap(RmsConsts.RmsConfigModuleName, RmsConsts.Password)]
        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                NotifyPropertyChanged("Password");
                NotifyPropertyChanged("SaveEnabled");
                NotifyPropertyChanged("TestEnabled");
            }
        }

        protected override RestartKind GetRequiredRestartKind()
        {
            return RestartKind.Mcw;
        }

        public string ServerVersion
        {
            get { return serverversion; }
            set
            {
                serverversion = value;
                NotifyPropertyChanged("ServerVersion");
            }
        }

        public void Test()
        {
            UpdateServerVersion(ServerAddress);
        }

        public void UpdateServerVersion(string value)
        {
            // Shown until TestCompleted replaces it. It stays on screen if no usable result
            // arrives.
            ServerVersion = "Contacting...";
            // TestCompleted is the callback that receives the server's reply.
            RequestExecuteOnServer(RmsConsts.RmsConfigModuleName, "Test", value, value,
                                   TestCompleted);
        }

        public override void Save()
        {
            base.Save();
            // Save is done first, then the version check runs off the calling thread so Save
            // returns without waiting.
            var bg = new BackgroundWorker();
            bg.DoWork += bgDoWork;
            bg.RunWorkerAsync();
        }

        void bgDoWork(object sender, DoWorkEventArgs e)
        {
            // Reads ServerAddress as it stands when the worker runs, not when Save was called.
            Test();
        }

        private void TestCompleted(object sender, CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService.ExecuteCompletedEventArgs e)
        {
            try
            {
                // A null event or result leaves ServerVersion unchanged, for example still
                // "Contacting...".
                if (e != null && e.Result != null)
                {
                    ServerVersion = e.Result.Result;
                }
            }
            catch (Exception)
            {
                // Any exception while reading the reply becomes this message instead of
                // propagating out of the callback.
                ServerVersion = "Error when connecting to Server";
            }
        }
                
        public string PageHelpLink
        {
            get
            {
             // Uses the host and port the app was loaded from, always with the http scheme, so the
             // help page comes from that same server.
             string couldGoThroughProxy = "http://" + System.Windows.Interop.SilverlightHost.Current.Source.Host + ":" + System.Windows.Interop.SilverlightHost.Current.Source.Port;
             return couldGoThroughProxy + "/help/Content/Rms.htm";
            }
        }
    }
}
