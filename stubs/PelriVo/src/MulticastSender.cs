// Stand-in for PelriVo's multicast sender, a DirectShow network renderer filter (Windows, third-party), on the
// DirectShowLib stand-in: a filter with one input and one output pin whose module configuration (Elecard's IModuleConfig)
// keeps each value under its parameter GUID and gives it back. A value is a BSTR, as ConfigureMulticastSenderFilter
// hands it. The network interface, group, port, TTL and loopback it is given through IMulticastSender are kept and
// given back too. It sends nothing. DirectShowLib's AddFilterFromClsid creates it once it is registered for
// PelriVoFilters.CLSID_MulticastSender (see the README).
namespace PelriVo
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using DirectShowLib;
    using LanneLor.DirectShow.Elecard.ElUids;
    using LanneLor.TV.DirectShow;

    public class MulticastSender : Filter, Interfaces.IModuleConfig, PelriVoFilters.IMulticastSender
    {
        private const int E_NotImpl = unchecked((int)0x80004001);
        private const int E_InvalidArg = unchecked((int)0x80070057);
        private readonly Dictionary<Guid, string> values = new Dictionary<Guid, string>();
        private string networkInterface;
        private string multicastGroup;
        private int multicastPort;
        private int timeToLive;
        private bool loopback;

        public MulticastSender()
            : base(PelriVoFilters.CLSID_MulticastSender, PinDirection.Input, PinDirection.Output)
        {
        }

        public int GetClassID(out Guid pClassID)
        {
            pClassID = Guid.Empty;
            return E_NotImpl;
        }

        public int IsDirty()
        {
            return E_NotImpl;
        }

        public int Load(System.Runtime.InteropServices.ComTypes.IStream pStm)
        {
            return E_NotImpl;
        }

        public int Save(System.Runtime.InteropServices.ComTypes.IStream pStm, bool fClearDirty)
        {
            return E_NotImpl;
        }

        public int GetSizeMax(out long pcbSize)
        {
            pcbSize = 0;
            return E_NotImpl;
        }

        public int SetValue(IntPtr pParamID, IntPtr pValue)
        {
            values[Marshal.PtrToStructure<Guid>(pParamID)] = Marshal.PtrToStringBSTR(pValue);
            return 0;
        }

        /// <summary>
        /// Writes the kept BSTR, its length before its characters, into the caller's BSTR.
        /// </summary>
        public int GetValue(IntPtr pParamID, IntPtr pValue)
        {
            string value;
            if (!values.TryGetValue(Marshal.PtrToStructure<Guid>(pParamID), out value))
            {
                return E_InvalidArg;
            }
            Marshal.WriteInt32(pValue, -4, value.Length * 2);
            Marshal.Copy(value.ToCharArray(), 0, pValue, value.Length);
            Marshal.WriteInt16(pValue, value.Length * 2, 0);
            return 0;
        }

        public int IsSupported(IntPtr pParamID)
        {
            return values.ContainsKey(Marshal.PtrToStructure<Guid>(pParamID)) ? 0 : E_NotImpl;
        }

        public int GetParamConfig(IntPtr pParamID, IntPtr pValue)
        {
            return E_NotImpl;
        }

        public int SetDefState()
        {
            return E_NotImpl;
        }

        public int EnumParams(IntPtr pNumParams, IntPtr pParamIDs)
        {
            return E_NotImpl;
        }

        public int CommitChanges(IntPtr pReason)
        {
            return E_NotImpl;
        }

        public int DeclineChanges()
        {
            return E_NotImpl;
        }

        public int SaveToRegistry(IntPtr hKeyRoot, string pszKeyName, bool bPreferReadable)
        {
            return E_NotImpl;
        }

        public int LoadFromRegistry(IntPtr hKeyRoot, string pszKeyName, bool bPreferReadable)
        {
            return E_NotImpl;
        }

        public int RegisterForNotifies(Interfaces.IModuleCallback pModuleCallback)
        {
            return E_NotImpl;
        }

        public int UnregisterFromNotifies(Interfaces.IModuleCallback pModuleCallback)
        {
            return E_NotImpl;
        }

        public int SetBufferSize(int bufferSize)
        {
            return E_NotImpl;
        }

        public int GetBufferSize(out int bufferSize)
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

        public int SetMulticastGroup(string multicastGroup, int multicastPort, int timeToLive, bool Loopback)
        {
            this.multicastGroup = multicastGroup;
            this.multicastPort = multicastPort;
            this.timeToLive = timeToLive;
            loopback = Loopback;
            return 0;
        }

        public int GetMulticastGroup(out string multicastGroup, out int multicastPort, out int timeToLive, out bool Loopback)
        {
            multicastGroup = this.multicastGroup;
            multicastPort = this.multicastPort;
            timeToLive = this.timeToLive;
            Loopback = loopback;
            return 0;
        }
    }
}
