// Stand-in for PelriVo's multicast receiver, a DirectShow network source filter (Windows, third-party), on the
// DirectShowLib stand-in: a filter with one input and one output pin that keeps the group, port, network interface and
// settings it is given and gives them back. It joins no group and carries no media. DirectShowLib's AddFilterFromClsid
// creates it once it is registered for PelriVoFilters.CLSID_MulticastReceiver (see the README).
namespace PelriVo
{
    using DirectShowLib;
    using LanneLor.TV.DirectShow;

    public class MulticastReceiver : Filter, PelriVoFilters.IMulticastReceiver
    {
        private const int E_NotImpl = unchecked((int)0x80004001);
        private string multicastGroup;
        private int multicastPort;
        private string networkInterface;

        public MulticastReceiver()
            : base(PelriVoFilters.CLSID_MulticastReceiver, PinDirection.Input, PinDirection.Output)
        {
        }

        public int SetBufferSize(int bufferSize, int bufferAlignment)
        {
            return E_NotImpl;
        }

        public int GetBufferSize(out int bufferSize, int bufferAlignment)
        {
            bufferSize = 0;
            return E_NotImpl;
        }

        public int SetNetworkInterface(string boundNIC)
        {
            networkInterface = boundNIC;
            return 0;
        }

        public int GetNetworkInterface(out string boundNIC)
        {
            boundNIC = networkInterface;
            return 0;
        }

        public int SetMulticastGroup(string multicastGroup, int multicastPort)
        {
            this.multicastGroup = multicastGroup;
            this.multicastPort = multicastPort;
            return 0;
        }

        public int GetMulticastGroup(out string multicastGroup, out int multicastPort)
        {
            multicastGroup = this.multicastGroup;
            multicastPort = this.multicastPort;
            return 0;
        }

        public int SetSyncByteCheck(bool enabled)
        {
            return E_NotImpl;
        }

        public int GetSyncByteCheck(out bool enabled)
        {
            enabled = false;
            return E_NotImpl;
        }

        public int SetAddTimestamps(bool enabled)
        {
            return E_NotImpl;
        }

        public int GetAddTimestamps(out bool enabled)
        {
            enabled = false;
            return E_NotImpl;
        }
    }
}
