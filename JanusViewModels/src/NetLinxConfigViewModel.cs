/*
 * Edits the settings of the NetLinxConfig server module, each mapped property tagged with the
 * server field it corresponds to. Editability combines the base class's authentication state with
 * Enabled, so both the Enabled setter and AfterAuthenticatedChange re-announce every property
 * derived from them. Mode decides which inputs are open: DISABLED locks the IP and system number,
 * URL unlocks the IP. A changed IP is handed to the injected ping service, whose PingResponse
 * event updates IpPingStatus. Changes on this page call for a services restart.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;
using Unity;
using SharedTypes;

namespace JanusViewModels
{
    public class NetLinxConfigViewModel : BasePageViewModel
    {
        private const string NetLinxConfigModuleName = "NetLinxConfig";

        /// <summary>
        /// Set to 1319 by the constructor and may be overwritten from the server; Port falls back
        /// to it whenever 0 is assigned.
        /// </summary>
        private uint defaultPort;
        private uint deviceNumber;
        private bool enabled;
        private string ip;
        private bool ipIsEnabled;
        private NetworkPingStatus ipPingStatus;
        private NetLinxMode mode;
        private string password;
        private uint port;
        private uint systemNum;
        private bool systemNumIsEnabled;
        private string userName;

        public NetLinxConfigViewModel()
        {
            defaultPort = 1319;
        }

        /// <summary>
        /// True only when the user is logged in and the module is enabled; the visibility and
        /// IsEnabled properties below are all derived from it.
        /// </summary>
        public bool AuthenticatedAndEnabled
        {
            get
            {
                return Authenticated && Enabled;
            }
        }

        public Visibility AuthenticatedAndEnabledVisibility
        {
            get
            {
                return AuthenticatedAndEnabled ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        [ServerModulePropertyMap("NetLinxConfig", "DefaultPort")]
        public uint DefaultPort
        {
            get
            {
                return defaultPort;
            }
            set
            {
                if (value != this.defaultPort)
                {
                    this.defaultPort = value;
                    NotifyPropertyChanged("DefaultPort");
                }
            }
        }

        [ServerModulePropertyMap("NetLinxConfig", "DeviceNumber")]
        public uint DeviceNumber
        {
            get
            {
                return this.deviceNumber;
            }
            set
            {
                if (value != this.deviceNumber)
                {
                    this.deviceNumber = value;
                    NotifyPropertyChanged("DeviceNumber");
                }
            }
        }

        [ServerModulePropertyMap("NetLinxConfig", "Enabled")]
        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                if (value != this.enabled)
                {
                    this.enabled = value;

                    // Bindings only reread computed properties when told to, so every property
                    // that reads Enabled is re-announced along with Enabled itself.
                    this.NotifyPropertyChanged(PropertyNames.AuthenticatedAndEnabled);
                    this.NotifyPropertyChanged(PropertyNames.AuthenticatedAndEnabledVisibility);
                    this.NotifyPropertyChanged(PropertyNames.InverseAuthenticatedAndEnabledVisibility);
                    this.NotifyPropertyChanged(PropertyNames.Enabled);
                    this.NotifyPropertyChanged(PropertyNames.IpIsEnabled);
                    this.NotifyPropertyChanged(PropertyNames.SystemNumIsEnabled);
                }
            }
        }

        /// <summary>
        /// Exact complement of AuthenticatedAndEnabledVisibility: Visible only when
        /// AuthenticatedAndEnabled is false.
        /// </summary>
        public Visibility InverseAuthenticatedAndEnabledVisibility
        {
            get
            {
                return AuthenticatedAndEnabled ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        [ServerModulePropertyMap("NetLinxConfig", "IP")]
        public string IP
        {
            get
            {
                // With IP input disabled the getter shows "Auto" while the stored address is kept,
                // so enabling it again shows the stored value.
                return this.ipIsEnabled ? this.ip : "Auto";
            }
            set
            {
                // Compares with the stored field, not the "Auto" text the getter may show; the
                // ping result arrives later through pingService_PingResponse.
                if (value != this.ip)
                {
                    this.ip = value;

                    this.Ping(ip);

                    NotifyPropertyChanged("IP");
                }
            }
        }

        public bool IpIsEnabled
        {
            get
            {
                // The stored flag is ANDed with AuthenticatedAndEnabled; for example Mode URL sets
                // the flag true, but while logged out the getter still returns false.
                return this.ipIsEnabled && AuthenticatedAndEnabled;
            }
            set
            {
                if (value != this.ipIsEnabled)
                {
                    this.ipIsEnabled = value;

                    this.NotifyPropertyChanged(PropertyNames.IpIsEnabled);
                    // IP is re-announced because its getter switches between the stored address
                    // and "Auto" on this flag.
                    this.NotifyPropertyChanged(PropertyNames.IP);
                }
            }
        }

        public NetworkPingStatus IpPingStatus
        {
            get
            {
                return this.ipPingStatus;
            }
            set
            {
                this.ipPingStatus = value;
                NotifyPropertyChanged(PropertyNames.IpPingStatus);
            }
        }

        [ServerModulePropertyMap("NetLinxConfig", "Mode")]
        public NetLinxMode Mode
        {
            get
            {
                return this.mode;
            }
            set
            {
                // There is no equality check, so every assignment raises both notifications and
                // reapplies the switch below.
                this.mode = value;

                NotifyPropertyChanged(PropertyNames.Mode);
                NotifyPropertyChanged(PropertyNames.ModeIsUrl);

                // Only DISABLED and URL are handled; any other mode leaves both editing flags as
                // they were.
                switch (this.mode)
                {
                    case NetLinxMode.DISABLED:
                        this.SystemNumIsEnabled = false;
                        this.IpIsEnabled = false;
                        break;

                    case NetLinxMode.URL:
                        this.SystemNumIsEnabled = false;
                        this.IpIsEnabled = true;
                        // Writing the field directly here raises no IP notification and sends no
                        // ping.
                        if (ip == "Auto")
                        {
                            ip = "0.0.0.0"; // No default. Type in a valid IP.
                        }
                        break;
                }
            }
        }

        public bool ModeIsUrl
        {
            get
            {
                return Mode == NetLinxMode.URL;
            }
        }

        public IEnumerable<string> ModeNames
        {
            get
            {
                return Enum<NetLinxMode>.GetNames();
            }
        }

        public string PageHelpLink
        {
            get
            {
                // Same host-and-port construction as the live view help link, pointing at the
                // NetLinx help page.
                string start = "http://" + System.Windows.Interop.SilverlightHost.Current.Source.Host + ":" + System.Windows.Interop.SilverlightHost.Current.Source.Port;
                return start + "/help/Content/Netlinx.htm";
            }
        }

        [ServerModulePropertyMap("NetLinxConfig", "Password")]
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                if (value != password)
                {
                    password = value;
                    NotifyPropertyChanged("Password");
                }
            }
        }

        /// <summary>
        /// Unity fills this property when the view model is built through the container, because of
        /// the Dependency attribute.
        /// </summary>
        [Dependency]
        public IPingService PingService
        {
            get;
            set;
        }

        [ServerModulePropertyMap("NetLinxConfig", "Port")]
        public uint Port
        {
            get
            {
                return port;
            }
            set
            {
                if (value != port)
                {
                    port = value;
                    // Assigning 0 stores DefaultPort instead, so with the constructor default 0
                    // becomes 1319; the notification still fires so bindings reread the replaced
                    // value.
                    if (port == 0)
                    {
                        port = DefaultPort;
                    }

                    NotifyPropertyChanged("Port");
                }
            }
        }

        [ServerModulePropertyMap("NetLinxConfig", "SystemNum")]
        public uint SystemNum
        {
            get
            {
                return this.systemNum;
            }
            set
            {
                if (value != this.systemNum)
                {
                    this.systemNum = value;
                    NotifyPropertyChanged("SystemNum");
                }
            }
        }

        public bool SystemNumIsEnabled
        {
            get
            {
                // Same rule as IpIsEnabled: the stored flag only counts while
                // AuthenticatedAndEnabled is true.
                return this.systemNumIsEnabled && AuthenticatedAndEnabled;
            }
            set
            {
                if (value != this.systemNumIsEnabled)
                {
                    this.systemNumIsEnabled = value;
                    NotifyPropertyChanged(PropertyNames.SystemNumIsEnabled);
                }
            }
        }

        [ServerModulePropertyMap("NetLinxConfig", "UserName")]
        public string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                if (value != userName)
                {
                    userName = value;
                    NotifyPropertyChanged("UserName");
                }
            }
        }

        /// <summary>
        /// Logging in or out changes AuthenticatedAndEnabled, so the same derived properties that
        /// Enabled re-announces are raised here too.
        /// </summary>
        protected override void AfterAuthenticatedChange()
        {
            base.AfterAuthenticatedChange();

            NotifyPropertyChanged("AuthenticatedAndEnabled");
            NotifyPropertyChanged("AuthenticatedAndEnabledVisibility");
            NotifyPropertyChanged("InverseAuthenticatedAndEnabledVisibility");
            NotifyPropertyChanged("IpIsEnabled");
            NotifyPropertyChanged("SystemNumIsEnabled");
        }

        protected override RestartKind GetRequiredRestartKind()
        {
            return RestartKind.ServicesRestart;
        }

        private void Ping(string address)
        {
            // The service is handed the current user name before each ping, and the result comes
            // back through the PingResponse event rather than a return value.
            this.PingService.CurrentUserName = this.CurrentUserName;
            this.PingService.PingResponse += this.pingService_PingResponse;
            this.PingService.Ping(address);
        }

        private void pingService_PingResponse(object sender, NetworkPingEventArgs e)
        {
            // The status reported by the service is stored as is, and its setter raises the change
            // notification.
            this.IpPingStatus = e.NetworkPingStatus;
        }

        /// <summary>
        /// Central names for change notifications; some setters use these constants while others
        /// pass literal strings with the same text.
        /// </summary>
        private static class PropertyNames
        {
            public const string AuthenticatedAndEnabled = "AuthenticatedAndEnabled";
            public const string AuthenticatedAndEnabledVisibility = "AuthenticatedAndEnabledVisibility";
            public const string DefaultPort = "DefaultPort";
            public const string DeviceNumber = "DeviceNumber";
            public const string Enabled = "Enabled";
            public const string InverseAuthenticatedAndEnabledVisibility = "InverseAuthenticatedAndEnabledVisibility";
            public const string IP = "IP";
            public const string IpIsEnabled = "IpIsEnabled";
            public const string IpPingStatus = "IpPingStatus";
            public const string Mode = "Mode";
            public const string ModeIsUrl = "ModeIsUrl";
            public const string Password = "Password";
            public const string Port = "Port";
            public const string SystemNum = "SystemNum";
            public const string SystemNumIsEnabled = "SystemNumIsEnabled";
            public const string UserName = "UserName";
        }
    }
}
