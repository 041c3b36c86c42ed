namespace LanneLor.TV.DirectShow
{
    using System;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    using DirectShowLib;
    using DirectShowLib.Utils;
    using LanneLor.DirectShow.Elecard.ElUids;
    using System.Runtime.CompilerServices;

    public class PelriVoFilters
    {
        #region Filter GUID's

        /// <summary>
        /// CLSID_MulticastReceiver
        /// CLSID of Multicast Receiver Filter
        /// </summary>
        public static readonly Guid CLSID_MulticastReceiver = new Guid(0xA911047D, 0xA6F0, 0x4544, 0x82, 0x2F, 0xDD, 0xF6, 0x12, 0xF0, 0xC7, 0xAA);

        /// <summary>
        /// CLSID_MulticastSender
        /// CLSID of Multicast Sender Filter
        /// </summary>
        public static readonly Guid CLSID_MulticastSender = new Guid(0xD6A28028, 0xDE0C, 0x4873, 0xBA, 0xCE, 0xDE, 0x8A, 0xCC, 0x54, 0x29, 0xA9);
        
        #endregion

        #region Old Multicast Receiver Filter

        /// <summary>
        /// BuildOldMulticastReceiver
        /// Build Old Multicast Receiver Filter
        /// </summary>
        /// <param name="graphBuilder">Pointer to Graph Builder</param>
        /// <param name="multicastAddress">Multicast Address</param>
        /// <param name="multicastPort">Multicast Port</param>
        /// <param name="bindAddress">IP Address of NIC to listen on multicast</param>
        /// <returns>Old Multicast Receiver</returns>
        public static IBaseFilter BuildOldMulticastReceiver(
            IGraphBuilder graphBuilder,
            String multicastAddress,
            short multicastPort,
            String bindAddress)
        {
            IBaseFilter multicastReceiver2 = FilterGraphTools.AddFilterFromClsid(graphBuilder, CLSID_MulticastReceiver, "PelriVo Solutions Multicast Receiver");
            ConfigureOldMulticastReceiverFilter(multicastReceiver2, multicastAddress, multicastPort);
            AssignReceiverNIC(multicastReceiver2, bindAddress);
            return multicastReceiver2;
        }

        /// <summary>
        /// AssignReceiverBufferSize
        /// Assign buffer size of receiver filter
        /// </summary>
        /// <param name="multicastFilter">Multicast filter</param>
        /// <param name="bufferSize">Buffer size</param>
        /// <param name="bufferAlignment">Buffer Alignment</param>
        public static void AssignReceiverBufferSize(
            IBaseFilter multicastFilter,
            Int32 bufferSize,
            int bufferAlignment)
        {
            // The "as" cast yields null when the filter does not expose IMulticastReceiver, and
            // the next call then throws NullReferenceException rather than a COM error.
            IMulticastReceiver FilterInterface = multicastFilter as IMulticastReceiver;
            int hr = FilterInterface.SetBufferSize(bufferSize, bufferAlignment);
            // A failing HRESULT from the filter becomes a managed exception here, so a rejected
            // buffer size never passes silently.
            DsError.ThrowExceptionForHR(hr);
        }

        /// <summary>
        /// AssignReceiverNIC
        /// Assign receiver NIC
        /// </summary>
        /// <param name="multicastFilter">Multicast filter</param>
        /// <param name="boundAddress">NIC address</param>
        public static void AssignReceiverNIC(
            IBaseFilter multicastFilter,
            string boundAddress)
        {
            // As with the buffer size, a filter without IMulticastReceiver gives null here and the
            // call below throws NullReferenceException.
            IMulticastReceiver FilterInterface = multicastFilter as IMulticastReceiver;
            int hr = FilterInterface.SetNetworkInterface(boundAddress);
            DsError.ThrowExceptionForHR(hr);
        }

        /// <summary>
        /// ConfigureOldMulticastReceiverFilter
        /// Configure Old Multicast Receiver Filter
        /// </summary>
        /// <param name="multicastFilter">Multicast filter</param>
        /// <param name="multicastAddress">Multicast Address</param>
        /// <param name="multicastPort">Multicast Port</param>
        public static void ConfigureOldMulticastReceiverFilter(
            IBaseFilter multicastFilter,
            string multicastAddress,
            Int16 multicastPort)
        {
            // A null filter is reported as PelriVoException, but a non-null filter lacking
            // IMulticastReceiver still reaches the call with a null interface.
            if (multicastFilter != null)
            {
                IMulticastReceiver FilterInterface = multicastFilter as IMulticastReceiver;
                // The Int16 port widens to int without loss, so any port up to 32767 arrives
                // unchanged; larger port numbers cannot be passed as a positive short.
                int hr = FilterInterface.SetMulticastGroup(multicastAddress, multicastPort);
                DsError.ThrowExceptionForHR(hr);
            }
            else
                throw new PelriVoException("Multicast Filter not Initialized");
        }

        /// <summary>
        /// IMulticastReceiver
        /// Interface for OldMulticastReceiver Filter
        /// </summary>
        [ComImport, Guid("B4FA7846-890A-4DD9-AE8C-5F985AC8F92F"), 
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMulticastReceiver
        {
            /// <summary>
            /// PreserveSig keeps the raw HRESULT as the return value instead of having the interop
            /// layer throw, so every caller must check it, as the helpers do with
            /// DsError.ThrowExceptionForHR.
            /// </summary>
            [PreserveSig]
            int SetBufferSize([In] int bufferSize, [In] int bufferAlignment);

            /// <summary>
            /// Only bufferSize is a true out parameter; bufferAlignment is an int passed by value,
            /// so the filter cannot hand an alignment back through it.
            /// </summary>
            [PreserveSig]
            int GetBufferSize(out int bufferSize, [Out] int bufferAlignment);

            [PreserveSig]
            int SetNetworkInterface([In] string boundNIC);

            [PreserveSig]
            int GetNetworkInterface(out string boundNIC);

            /// <summary>
            /// Method order in this interface must match the native vtable exactly; inserting,
            /// removing or reordering members would make calls land on the wrong native method.
            /// </summary>
            [PreserveSig]
            int SetMulticastGroup([In] string multicastGroup, [In] int multicastPort);

            [PreserveSig]
            int GetMulticastGroup(out string multicastGroup, out int multicastPort);

            [PreserveSig]
            int SetSyncByteCheck([In] bool enabled);

            [PreserveSig]
            int GetSyncByteCheck(out bool enabled);

            [PreserveSig]
            int SetAddTimestamps([In] bool enabled);

            [PreserveSig]
            int GetAddTimestamps(out bool enabled);
        }

        #endregion

        #region Multicast Sender Filter

        /// <summary>
        /// BuildMulticastSender
        /// Build multicast sender filter
        /// </summary>
        /// <param name="graphBuilder">Graph Builder</param>
        /// <returns>Multicast Sender Filter</returns>
        public static IBaseFilter BuildMulticastSender(IGraphBuilder graphBuilder)
        {
            IBaseFilter multicastSender = null;
            // With a null graph builder nothing is created and null is returned, not an exception.
            if (graphBuilder != null)
            {
                // The name given here is the name the filter takes inside the graph.
                multicastSender = FilterGraphTools.AddFilterFromClsid(graphBuilder, CLSID_MulticastSender, "PelriVo Solutions Multicast Sender");
            }
            return multicastSender;
        }

        /// <summary>
        /// BuildMulticastSender
        /// Build multicast sender filter
        /// </summary>
        /// <param name="graphBuilder">Graph Builder</param>
        /// <param name="multicastAddress">Multicast Address</param>
        /// <param name="multicastPort">Multicast Port</param>
        /// <param name="bindAddress">NIC address</param>
        /// <param name="timeToLive">Time to Live (TTL)</param>
        /// <param name="loopBack">Local loop back</param>
        /// <returns>Multicast Sender Filter</returns>
        public static IBaseFilter BuildMulticastSender(
            IGraphBuilder graphBuilder,
            string multicastAddress,
            Int16 multicastPort,
            string bindAddress,
            short timeToLive,
            bool loopBack)
        {
            IBaseFilter multicastSender = null;
            // A null graph builder returns null without configuring anything.
            if (graphBuilder != null)
            {
                // Delegates creation to the single-argument overload so both overloads add the
                // filter the same way.
                multicastSender = BuildMulticastSender(graphBuilder);
                // Setup network parameters in the sender interface
                ConfigureMulticastSenderFilter(multicastSender, multicastAddress, multicastPort, bindAddress, (short)timeToLive, loopBack);
            }
            return multicastSender;
        }

        /// <summary>
        /// AssignBufferSize
        /// Assign buffer size of sender filter
        /// </summary>
        /// <param name="multicastFilter">Multicast filter</param>
        /// <param name="bufferSize">Buffer size</param>
        public static void AssignBufferSize(
            IBaseFilter multicastFilter,
            int bufferSize)
        {
            // A filter lacking IMulticastSender yields null here and the call below throws
            // NullReferenceException.
            IMulticastSender FilterInterface = multicastFilter as IMulticastSender;
            int hr = FilterInterface.SetBufferSize(bufferSize);
            DsError.ThrowExceptionForHR(hr);
        }

        /// <summary>
        /// AssignNIC
        /// Assign sender NIC
        /// </summary>
        /// <param name="multicastFilter">Multicast filter</param>
        /// <param name="boundAddress">NIC address</param>
        public static void AssignNIC(
            IBaseFilter multicastFilter,
            string boundAddress)
        {
            IMulticastSender FilterInterface = multicastFilter as IMulticastSender;
            int hr = FilterInterface.SetNetworkInterface(boundAddress);
            DsError.ThrowExceptionForHR(hr);
        }

        /// <summary>
        /// IMulticastSender
        /// Interface for Multicast Sender filter
        /// </summary>
        [ComImport, Guid("D6A28028-DE0C-4873-BACE-DE8ACC5429A9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMulticastSender
        {
            [PreserveSig]
            int SetBufferSize([In] int bufferSize);

            [PreserveSig]
            int GetBufferSize(out int bufferSize);

            [PreserveSig]
            int SetNetworkInterface([In] string boundNIC);

            [PreserveSig]
            int GetNetworkInterface(out string boundNIC);

            /// <summary>
            /// The sender takes TTL and loopback together with the group, unlike the receiver,
            /// whose SetMulticastGroup has only address and port.
            /// </summary>
            [PreserveSig]
            int SetMulticastGroup([In] string multicastGroup, [In] int multicastPort, [In] int timeToLive, [In] bool Loopback);

            [PreserveSig]
            int GetMulticastGroup(out string multicastGroup, out int multicastPort, out int timeToLive, out bool Loopback);
        }

        /// <summary>
        /// IsSupported needs the address of a GUID, so the parsed value is pinned implicitly as a
        /// stack local and its address passed; the HRESULT is ignored. GuidStr must be in a format
        /// Guid's constructor accepts, or FormatException is thrown.
        /// </summary>
        public static void TestGuid(Interfaces.IModuleConfig Config, string GuidStr)
        {
			Guid g = new Guid(GuidStr);
            unsafe
            {
                // Taking the address of a local is valid only while this frame lives, so the
                // pointer must not be kept after the call.
                Guid* p = &g;
                Config.IsSupported(new IntPtr(p));
            }
        }

        /// <summary>
        /// Sets the multicast address through IModuleConfig, then the bind address, port, TTL
        /// and loopback through IMulticastSender.
        /// </summary>
        public static void ConfigureMulticastSenderFilter(
            IBaseFilter multicastFilter,
            string multicastAddress,
            Int16 multicastPort,
            string bindAddress,
            short timeToLive,
            bool loopBack)
        {
            // A direct cast, unlike the "as" casts above, throws InvalidCastException at once if
            // the filter does not expose IModuleConfig; it is outside the try block, so that
            // exception reaches the caller.
            Interfaces.IModuleConfig Config = (Interfaces.IModuleConfig)multicastFilter;
            try
            {
                // set the multicast address
                IntPtr ptrMulticastAddress = Marshal.StringToBSTR(multicastAddress);
                // The parameter GUID is kept in a local so its address can be taken below for the
                // REFGUID argument.
                Guid guid_multicast_address = new Guid(0x62e77578, 0x3b29, 0x4702, 0x90, 0xaa, 0xe2, 0xf6, 0xfb, 0xf2, 0x9e, 0xdb);
                unsafe
                {
                    Guid* ptrGuid_multicast_address = &guid_multicast_address;
                    // SetValue receives the BSTR pointer itself as the value; its HRESULT is
                    // overwritten by the next call without being checked.
                    int result = Config.SetValue(new IntPtr(ptrGuid_multicast_address), ptrMulticastAddress);

                    result = Config.IsSupported(new IntPtr(ptrGuid_multicast_address));

                    // This buffer is allocated but neither used nor freed in the code shown.
                    IntPtr ptrReturnValue = Marshal.AllocHGlobal(sizeof(int));
                    Guid guidMulticastAddress = new Guid(0x62e77578, 0x3b29, 0x4702, 0x90, 0xaa, 0xe2, 0xf6, 0xfb, 0xf2, 0x9e, 0xdb);
                    Guid* pguidMulticastAddress = &guidMulticastAddress;
                    // GetValue writes back through the same BSTR pointer that was passed to
                    // SetValue, so the string read next comes from that memory.
                    result = Config.GetValue(new IntPtr(pguidMulticastAddress), ptrMulticastAddress);
                    // Zero is S_OK; any other HRESULT, including other success codes, is shown as
                    // a failure with its numeric value.
                    if (result == 0)
                    {
                        string str = Marshal.PtrToStringBSTR(ptrMulticastAddress);
                        MessageBox.Show(str);
                    }
                    else
                    {
                        MessageBox.Show("Failed: " + result);
                    }
                }
                // Bind the NIC and apply port, TTL and loopback together with the group
                AssignNIC(multicastFilter, bindAddress);
                IMulticastSender senderInterface = multicastFilter as IMulticastSender;
                int hrSender = senderInterface.SetMulticastGroup(multicastAddress, multicastPort, timeToLive, loopBack);
                DsError.ThrowExceptionForHR(hrSender);
            }
            catch (Exception ex)
            {
                // Any exception in the block is shown to the user and swallowed, so callers cannot
                // tell that configuration failed.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
