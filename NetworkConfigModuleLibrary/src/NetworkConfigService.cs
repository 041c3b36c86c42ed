/*
 * Holds one NetworkAdapter, loaded when the service is built, and maps the INetworkConfigService
 * properties onto it. Each setter changes one value and then calls SaveSettings at once, so every
 * property write is persisted on its own. The adapter keeps DNS servers in one array whose first
 * element is the primary and whose second is the secondary, and each DNS setter rebuilds that
 * array so the other entry survives. PingHost sends a single ICMP echo and reduces the reply to a
 * NetworkPingStatus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ConfigModuleUtilsLibrary;
using System.Net;
using System.Net.NetworkInformation;
using SharedTypes;
using CALLABEX.IS.Janus;

namespace NetworkConfigModuleLibrary
{
    [RegisteredService(typeof(INetworkConfigService))]
    public class NetworkConfigService : INetworkConfigService
    {
        private readonly NetworkAdapter networkAdapter;

        public NetworkConfigService()
        {
            networkAdapter = new NetworkAdapter();
            networkAdapter.LoadSettings();
        }
        public IPAddress Gateway
        {
            get { return networkAdapter.Gateway; }
            set { networkAdapter.Gateway = value;  networkAdapter.SaveSettings(); }
        }
        public string HostName
        {
            get { return networkAdapter.HostName; }
            set { networkAdapter.HostName = value;  networkAdapter.SaveSettings(); }
        }
        public IPAddress IP
        {
            get { return networkAdapter.IP; }
            set { networkAdapter.IP = value; networkAdapter.SaveSettings(); }
        }
        public string MacAddress
        {
            get { return networkAdapter.MacAddress; }
            // The MAC address can only be read through this service; any write throws
            // NotSupportedException.
            set {  throw new NotSupportedException(); }
        }

        /// <summary>
        /// Need to preserve the secondary entry if there is one present.
        /// </summary>
        public IPAddress PrimaryDNS
        {

            get
            {
                if (networkAdapter.DNS == null || networkAdapter.DNS.Length == 0)
                    return IPAddress.Parse("0.0.0.0");
                else
                    return networkAdapter.DNS[0];
            }
            set 
            {
                // Rebuilds the array as the new value plus the existing second entry; entries past
                // the second are dropped, so [A, B, C] becomes [X, B] after setting X.
                List<IPAddress> lstDNSEntries = new List<IPAddress>(0);
                lstDNSEntries.Add(value);

                if (networkAdapter.DNS != null && networkAdapter.DNS.Length > 1)
                    lstDNSEntries.Add(networkAdapter.DNS[1]);

                networkAdapter.DNS = lstDNSEntries.ToArray();
                networkAdapter.SaveSettings();
            }
        }

        /// <summary>
        /// Need to preserve the primary entry if there is one present.
        /// </summary>
        public IPAddress SecondaryDNS
        {

            get
            {
                if (networkAdapter.DNS == null || networkAdapter.DNS.Length < 2)
                    return IPAddress.Parse("0.0.0.0");
                else
                    return networkAdapter.DNS[1];
            }
            set 
            {
                List<IPAddress> lstDNSEntries = new List<IPAddress>();
                // Keeps the current primary at index 0 so that the new value lands at index 1; [A,
                // B] becomes [A, Y] after setting Y.
                if (networkAdapter.DNS != null && networkAdapter.DNS.Length > 0)
                    lstDNSEntries.Add(networkAdapter.DNS[0]);

                lstDNSEntries.Add(value);
                
                networkAdapter.DNS = lstDNSEntries.ToArray();
                networkAdapter.SaveSettings();
            }
        }

        public IPAddress Subnet
        {
            get { return networkAdapter.Subnet; }
            set { networkAdapter.Subnet = value; networkAdapter.SaveSettings(); }
        }
        public bool UseDHCP
        {
            get { return networkAdapter.DHCPEnabled; }
            set { networkAdapter.DHCPEnabled = value; networkAdapter.SaveSettings(); }
        }
        public NetworkPingStatus PingHost(string address)
        {
            Ping pingSender = new Ping();
            // Uses a TTL of 128 with fragmentation disallowed; the payload is 32 ASCII 'a' bytes,
            // and Send waits at most 500 milliseconds.
            PingOptions options = new PingOptions(128, true);

            string data = new String('a',32);
            byte[] buffer = System.Text.Encoding.ASCII.GetBytes(data);

            // The unspecified address and the empty string are rejected before any packet is sent.
            if (address == "0.0.0.0" || address == string.Empty)
                return NetworkPingStatus.Error;

            PingReply reply;
            try
            {
                reply = pingSender.Send(address, 500, buffer, options);
            }
            catch (PingException)
            {
                // A PingException raised while sending counts as Error instead of propagating to
                // the caller.
                return NetworkPingStatus.Error;
            }
            if (reply == null)
                return NetworkPingStatus.Error;
            switch (reply.Status)
            { 
                case IPStatus.Success:
                    return NetworkPingStatus.Success;
                // Only a timeout or an unreachable destination host counts as Unreachable; any
                // other non-success status is reported as Error.
                case IPStatus.TimedOut:
                case IPStatus.DestinationHostUnreachable:
                    return NetworkPingStatus.Unreachable;
                default:
                    return NetworkPingStatus.Error;
            }
        }
    }
}
