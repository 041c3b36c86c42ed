/*
 * Edits the device's network settings through the NetworkConfig server module. Setting an address
 * property pings it: the matching status becomes Pinging at once and is updated when the server's
 * reply comes back, matched by address. Setters running while PopulatingFromServer is set record
 * original host name, IP and DHCP values, and Save compares against them to pick a restart kind,
 * to reload the application from a new IP, or to send the user to a reconnect page after switching
 * to DHCP. IP fields are editable only while authenticated with DHCP off.
 */
using System;
using System.Windows;
using CALLABEX.IS.Janus.WebConfigServiceConsumer;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.Services;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;
using SharedTypes;

namespace JanusViewModels
{
    public class NetworkConfigViewModel : BasePageViewModel
    {
        private const string NetworkConfigModuleName = "NetworkConfig";

        private string gateway;
        private NetworkPingStatus gatewayPingStatus;
        private string hostName;
        /// <summary>
        /// The original fields hold values as loaded from the server and are written only by
        /// setters running during PopulatingFromServer, except that Save also updates
        /// originalUseDHCP.
        /// </summary>
        private string originalHostName;
        private string ip;
        private bool ipSettingsEnabled;
        private string macAddress;
        private string originalIp;
        private string primaryDns;
        private NetworkPingStatus primaryDnsPingStatus;
        private string secondaryDns;
        private NetworkPingStatus secondaryDnsPingStatus;
        private string subnet;
        private bool useDHCP;
        private ITimerService timer;
        private bool originalUseDHCP;
        /// <summary>
        /// Starts at RestartKind's default value and becomes ServicesRestart once Save sees a
        /// changed host name; nothing shown resets it.
        /// </summary>
        private RestartKind requiredRestartKind;
        private NetworkPingStatus ipPingStatus;

        [ServerModulePropertyMap("NetworkConfig", "Gateway")]
        public string Gateway
        {
            get
            {
                return this.gateway;
            }
            set
            {
                // With no equality check, every assignment, including loads from the server,
                // raises the notification and sends a new ping.
                this.gateway = value;
                this.NotifyPropertyChanged("Gateway");
                this.Ping(value);
            }
        }

        public NetworkPingStatus GatewayPingStatus
        {
            get
            {
                return this.gatewayPingStatus;
            }
            set
            {
                this.gatewayPingStatus = value;
                this.NotifyPropertyChanged("GatewayPingStatus");
            }
        }

        [ServerModulePropertyMap("NetworkConfig", "HostName")]
        public string HostName
        {
            get
            {
                return hostName;
            }
            set
            {
                hostName = value;
                // Only values assigned while loading count as original, so user edits leave
                // originalHostName alone and Save can detect the change.
                if (this.PopulatingFromServer)
                {
                    this.originalHostName = this.hostName;
                }

                this.NotifyPropertyChanged("HostName");
            }
        }

        [ServerModulePropertyMap("NetworkConfig", "IP")]
        public string IP
        {
            get
            {
                return this.ip;
            }
            set
            {
                this.ip = value;
                // Same original-value capture as HostName; Save uses originalIp to decide whether
                // to move the browser to the new address.
                if (this.PopulatingFromServer)
                {
                    this.originalIp = this.ip;
                }

                this.NotifyPropertyChanged("IP");
                this.Ping(value);
            }
        }

        public NetworkPingStatus IPPingStatus
        {
            get
            {
                return this.ipPingStatus;
            }
            set
            {
                this.ipPingStatus = value;
                this.NotifyPropertyChanged("IPPingStatus");
            }
        }

        public bool IPSettingsEnabled
        {
            get
            {
                return this.ipSettingsEnabled;
            }
            set
            {
                if (this.ipSettingsEnabled != value)
                {
                    this.ipSettingsEnabled = value;
                    this.NotifyPropertyChanged("IPSettingsEnabled");
                }
            }
        }

        [ServerModulePropertyMap("NetworkConfig", "MacAddress")]
        public string MacAddress
        {
            get
            {
                return this.macAddress;
            }
            set
            {
                this.macAddress = value;
                this.NotifyPropertyChanged("MacAddress");
            }
        }

        public string PageHelpLink
        {
            get
            {
                string start = "http://" + System.Windows.Interop.SilverlightHost.Current.Source.Host + ":" + System.Windows.Interop.SilverlightHost.Current.Source.Port;
                return start + "/help/Content/Network.htm";
            }
        }

        [ServerModulePropertyMap("NetworkConfig", "PrimaryDNS")]
        public string PrimaryDns
        {
            get
            {
                return this.primaryDns;
            }
            set
            {
                this.primaryDns = value;
                this.NotifyPropertyChanged("PrimaryDns");
                this.Ping(value);
            }
        }

        public NetworkPingStatus PrimaryDnsPingStatus
        {
            get
            {
                return this.primaryDnsPingStatus;
            }
            set
            {
                this.primaryDnsPingStatus = value;
                this.NotifyPropertyChanged("PrimaryDnsPingStatus");
            }
        }

        [ServerModulePropertyMap("NetworkConfig", "SecondaryDNS")]
        public string SecondaryDns
        {
            get
            {
                return this.secondaryDns;
            }
            set
            {
                this.secondaryDns = value;
                this.NotifyPropertyChanged("SecondaryDns");
                this.Ping(value);
            }
        }

        public NetworkPingStatus SecondaryDnsPingStatus
        {
            get
            {
                return this.secondaryDnsPingStatus;
            }
            set
            {
                this.secondaryDnsPingStatus = value;
                this.NotifyPropertyChanged("SecondaryDnsPingStatus");
            }
        }

        [ServerModulePropertyMap("NetworkConfig", "Subnet")]
        public string Subnet
        {
            get
            {
                return this.subnet;
            }
            set
            {
                this.subnet = value;
                this.NotifyPropertyChanged("Subnet");
            }
        }

        [ServerModulePropertyMap("NetworkConfig", "UseDHCP")]
        public bool UseDHCP
        {
            get
            {
                return this.useDHCP;
            }
            set
            {
                // Only a real change runs the body, so a load that assigns the current value
                // leaves originalUseDHCP untouched; UpdateIpSettingsEnabled runs afterwards so the
                // IP fields lock or unlock at once.
                if (this.useDHCP != value)
                {
                    this.useDHCP = value;

                    if (this.PopulatingFromServer)
                    {
                        this.originalUseDHCP = this.useDHCP;
                    }

                    this.NotifyPropertyChanged("UseDHCP");
                    this.UpdateIpSettingsEnabled();
                }
            }
        }

        public override void Save()
        {
            // Each client property name that GetClientPropertyNames returns for this module is
            // re-announced before anything is saved.
            foreach (string propertyName in this.GetClientPropertyNames(NetworkConfigModuleName))
            {
                this.NotifyPropertyChanged(propertyName);
            }

            // The restart kind is settled before base.Save runs, so GetRequiredRestartKind already
            // reports it during the save.
            if (this.hostName != this.originalHostName)
            {
                this.requiredRestartKind = RestartKind.ServicesRestart;
            }

            base.Save();

            if (this.ip != this.originalIp)
            {
                // there will no longer be any communication between us and the server, because the ip address has changed!

                System.Text.StringBuilder message = new System.Text.StringBuilder();
                message.AppendLine("The server IP address has changed. You will now be reconnected to");
                message.AppendLine("the server using the new IP address. Please note that you will have");
                message.AppendLine("to login again in order to carrying on editing.");
                MessageBox.Show(message.ToString(), "Server IP Address Change", MessageBoxButton.OK);

                this.ShowBusy();

                var newAddress = new Uri("http://" + this.ip + "/Default.aspx#/NetworkConfig", UriKind.Absolute);
                base.RequestNavigation(newAddress);
            }

            // Only a switch from static addressing to DHCP leads here; turning DHCP off, or
            // keeping it on, shows nothing.
            if (this.useDHCP && !this.originalUseDHCP)
            {
                System.Text.StringBuilder message = new System.Text.StringBuilder();
                message.AppendLine("You have chosen to use DHCP. This means that the IP address of the");
                message.AppendLine("server cannot be guaranteed to remain unchanged.");
                message.AppendLine();
                message.AppendLine("You will now be taken to a blank holding page, at which point, you");
                message.AppendLine("will need to consult your network administrator in order to find out");
                message.AppendLine("how to reconnect to the server");
                MessageBox.Show(message.ToString(), "Server DHCP Settings Change", MessageBoxButton.OK);

                this.ShowBusy();

                var reconnectingUri = new Uri("/Reconnect", UriKind.Relative);
                base.RequestContentFrameNavigation(reconnectingUri);
            }

            // Recording the saved DHCP state means a later Save with DHCP still on does not repeat
            // the warning and navigation.
            this.originalUseDHCP = this.useDHCP;
        }

        protected override void AuthenticationChanged(bool authenticated)
        {
            base.AuthenticationChanged(authenticated);

            // Logging in or out changes whether IP settings may be edited, so the flag is
            // recomputed here.
            this.UpdateIpSettingsEnabled();
        }

        protected override RestartKind GetRequiredRestartKind()
        {
            return requiredRestartKind;
        }

        private void DelayedPing(object sender, TimerCallbackEventArgs e)
        {
            this.PingAll();
        }

        private void Ping(string address)
        {
            // The status shows Pinging before any reply, and the address is sent both as the
            // argument and as the tag that PingCompletion reads back to know which address was
            // answered.
            this.PingResponseReceived(address, NetworkPingStatus.Pinging);
            this.RequestExecuteOnServer(NetworkConfigModuleName, "Ping", address, address, this.PingCompletion);
        }

        private void PingAll()
        {
            this.Ping(this.IP);
            this.Ping(this.Gateway);
            this.Ping(this.PrimaryDns);
            this.Ping(this.SecondaryDns);
        }

        private void PingCompletion(object sender, ExecuteCompletedEventArgs e)
        {
            if (e.Result != null)
            {
                string pingedAddress = e.Result.Tag;
                // The reply text is parsed case-insensitively; text that names no
                // NetworkPingStatus value throws, while a null result is skipped without any
                // change.
                NetworkPingStatus status = (NetworkPingStatus)Enum.Parse(typeof(NetworkPingStatus), e.Result.Result, true);
                this.PingResponseReceived(pingedAddress, status);
            }
        }

        /// <summary>
        /// Each field is checked on its own, so an address shared by several fields updates all
        /// their statuses, and a reply for an address a field no longer holds leaves that field
        /// alone.
        /// </summary>
        private void PingResponseReceived(string address, NetworkPingStatus response)
        {
            if (this.Gateway == address)
            {
                this.GatewayPingStatus = response;
            }

            if (this.PrimaryDns == address)
            {
                this.PrimaryDnsPingStatus = response;
            }

            if (this.SecondaryDns == address)
            {
                this.SecondaryDnsPingStatus = response;
            }

            if (this.IP == address)
            {
                this.IPPingStatus = response;
            }
        }

        private void UpdateIpSettingsEnabled()
        {
            // Example: authenticated with DHCP on gives false; authenticated with DHCP off gives
            // true; logged out always gives false.
            this.IPSettingsEnabled = this.Authenticated && !this.UseDHCP;
        }
    }
}
