/*
 * Contracts for reading and changing network settings (addresses, host name, MAC, DHCP) with a
 * ping check, and for restarting with given power options.
 */
using System.Net;
using SharedTypes;

namespace ConfigModuleUtilsLibrary
{
    public interface INetworkConfigService
    {
        IPAddress Gateway { get; set; }
        string HostName { get; set; }
        IPAddress IP { get; set; }
        string MacAddress { get; set; }
        IPAddress PrimaryDNS { get; set; }
        IPAddress SecondaryDNS { get; set; }
        IPAddress Subnet { get; set; }
        bool UseDHCP { get; set; }
        NetworkPingStatus PingHost(string address);
    }

    public interface IPowerConfigService
    {
        void Restart(PowerOptions options);
    }
}
