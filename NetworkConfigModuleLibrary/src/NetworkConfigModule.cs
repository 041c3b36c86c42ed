using System;
using System.Net;
using ConfigModuleUtilsLibrary;
using SharedTypes;
using CALLABEX.IS.Janus;
using Unity;

namespace NetworkConfigModuleLibrary
{
    public class NetworkConfigModule
    {
        /// <summary>
        /// Filled by the Unity container through property injection; until that happens, every
        /// member of this class throws a NullReferenceException.
        /// </summary>
        [Dependency]
        public INetworkConfigService NetworkConfiguration { get; set; }
        public string Gateway
        {
            get { return NetworkConfiguration.Gateway.ToString();}
            set { NetworkConfiguration.Gateway = IPAddress.Parse(value);}
        }
        public string HostName
        {
            get { return NetworkConfiguration.HostName; }
            set { NetworkConfiguration.HostName = value; }
        }
        public string IP
        {
            get { return NetworkConfiguration.IP.ToString();}
            set { NetworkConfiguration.IP = IPAddress.Parse(value);}
        }
        public string MacAddress
        {
            get { return NetworkConfiguration.MacAddress;}
            set { NetworkConfiguration.MacAddress = value;}
        }
        public string PrimaryDNS
        {
            get 
            {
                string tmpDNS = NetworkConfiguration.PrimaryDNS.ToString();
                return tmpDNS == "0.0.0.0" ? String.Empty : tmpDNS;
            }
            set 
            {
                if (String.IsNullOrEmpty(value))
                    NetworkConfiguration.PrimaryDNS = IPAddress.Parse("0.0.0.0");
                else
                    NetworkConfiguration.PrimaryDNS = IPAddress.Parse(value);
            }
        }
        public string SecondaryDNS
        {
            get 
            {
                string tmpDNS = NetworkConfiguration.SecondaryDNS.ToString();
                return tmpDNS == "0.0.0.0" ? String.Empty : tmpDNS;
            }
            set { 
                  if (String.IsNullOrEmpty(value))
                    NetworkConfiguration.SecondaryDNS = IPAddress.Parse("0.0.0.0");
                else
                    NetworkConfiguration.SecondaryDNS = IPAddress.Parse(value);
            }
        }
        public string Subnet
        {
            get { return NetworkConfiguration.Subnet.ToString(); }
            set { NetworkConfiguration.Subnet = IPAddress.Parse(value); }
        }
        public bool UseDHCP
        {
            get { return NetworkConfiguration.UseDHCP; }
            set { NetworkConfiguration.UseDHCP = value;}
        }
        public string Ping(string address)
        {
            // A null or empty address is answered here without pinging, as Unreachable, whereas
            // the service would report Error for an empty string.
            if (String.IsNullOrEmpty(address))
                return NetworkPingStatus.Unreachable.ToString();

            return NetworkConfiguration.PingHost(address).ToString();
        }
    }
}
