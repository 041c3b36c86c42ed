/*
 * Reads and sets the volume and mute of the speakers line on mixer device 0 through winmm
 * P/Invoke. No handle or state is kept between calls. Each property access opens the mixer and
 * finds the speakers destination line by component type. It then finds the wanted control on that
 * line by control type, and closes the mixer again. Reading or writing a value goes through
 * Details, which holds one mixer handle and one 4-byte native buffer for both the lookup and the
 * get or set call, then frees both. Any nonzero winmm result becomes an InvalidOperationException
 * that carries the code.
 */
using System;
using System.Runtime.InteropServices;

namespace AudioConfigModuleLibrary
{
    /// <summary>
    /// Master volume (0..65535) and mute of the speakers line, through the Windows mixer (winmm).
    /// </summary>
    public class MixerAudioController : IAudioController
    {
        private const uint MIXERLINE_COMPONENTTYPE_DST_SPEAKERS = 4;
        private const uint MIXERCONTROL_CONTROLTYPE_VOLUME = 0x50030001;
        private const uint MIXERCONTROL_CONTROLTYPE_MUTE = 0x20010002;
        /// <summary>
        /// MIXER_GETLINEINFOF_COMPONENTTYPE makes mixerGetLineInfoA match the line by
        /// dwComponentType, and MIXER_GETLINECONTROLSF_ONEBYTYPE makes mixerGetLineControlsA return
        /// the single control of dwControlType.
        /// </summary>
        private const uint MIXER_GETLINEINFOF_COMPONENTTYPE = 3;
        private const uint MIXER_GETLINECONTROLSF_ONEBYTYPE = 2;

        public int MaxVolume
        {
            // Each read opens and closes the mixer, so reading MaxVolume and then MinVolume makes
            // two separate lookups of the same control.
            get { return GetControl(MIXERCONTROL_CONTROLTYPE_VOLUME).lMaximum; }
        }

        public int MinVolume
        {
            get { return GetControl(MIXERCONTROL_CONTROLTYPE_VOLUME).lMinimum; }
        }

        public bool Muted
        {
            // Any nonzero mute value counts as muted; the setter writes exactly 1 or 0.
            get { return GetValue(MIXERCONTROL_CONTROLTYPE_MUTE) != 0; }
            set { SetValue(MIXERCONTROL_CONTROLTYPE_MUTE, value ? 1u : 0u); }
        }

        public int Volume
        {
            // The 32-bit value in the buffer is read as an int and cast through uint; the setter
            // passes its argument on unchanged as the same 32-bit pattern, and the driver's range
            // is MinVolume..MaxVolume.
            get { return (int)GetValue(MIXERCONTROL_CONTROLTYPE_VOLUME); }
            set { SetValue(MIXERCONTROL_CONTROLTYPE_VOLUME, (uint)value); }
        }

        private static MIXERCONTROL GetControl(uint controlType)
        {
            IntPtr mixer;
            // If opening fails, Check throws before the try, so there is no handle to close.
            Check(mixerOpen(out mixer, 0, IntPtr.Zero, IntPtr.Zero, 0));
            try
            {
                // The handle is closed in the finally even when the line or control lookup throws.
                return GetControl(mixer, controlType);
            }
            finally
            {
                mixerClose(mixer);
            }
        }

        private static MIXERCONTROL GetControl(IntPtr mixer, uint controlType)
        {
            // cbStruct must hold the structure's size; dwComponentType selects the speakers
            // destination, and on success the driver fills in dwLineID, which the control lookup
            // below needs.
            var line = new MIXERLINE { cbStruct = (uint)Marshal.SizeOf(typeof(MIXERLINE)), dwComponentType = MIXERLINE_COMPONENTTYPE_DST_SPEAKERS };
            Check(mixerGetLineInfoA(mixer, ref line, MIXER_GETLINEINFOF_COMPONENTTYPE));

            int size = Marshal.SizeOf(typeof(MIXERCONTROL));
            // The control comes back through the native buffer that pamxctrl points to, so the
            // buffer is allocated here and freed in the finally after the result has been copied
            // out.
            IntPtr control = Marshal.AllocHGlobal(size);
            try
            {
                // Only cbStruct is set in the fresh buffer; false because the buffer holds no
                // earlier structure to release.
                Marshal.StructureToPtr(new MIXERCONTROL { cbStruct = (uint)size }, control, false);
                var controls = new MIXERLINECONTROLS
                {
                    cbStruct = (uint)Marshal.SizeOf(typeof(MIXERLINECONTROLS)),
                    dwLineID = line.dwLineID,
                    dwControlType = controlType,
                    cControls = 1,
                    cbmxctrl = (uint)size,
                    pamxctrl = control
                };
                Check(mixerGetLineControlsA(mixer, ref controls, MIXER_GETLINECONTROLSF_ONEBYTYPE));
                // PtrToStructure builds a managed copy, so freeing the buffer afterwards leaves
                // the returned value intact.
                return (MIXERCONTROL)Marshal.PtrToStructure(control, typeof(MIXERCONTROL));
            }
            finally
            {
                Marshal.FreeHGlobal(control);
            }
        }

        private static uint GetValue(uint controlType)
        {
            uint value = 0;
            // The action writes into the captured local, and the get call must come first because
            // the driver fills the buffer that paDetails points to.
            Details(controlType, (mixer, details) => { Check(mixerGetControlDetailsA(mixer, ref details, 0)); value = (uint)Marshal.ReadInt32(details.paDetails); });
            return value;
        }

        private static void SetValue(uint controlType, uint value)
        {
            // The order is the reverse of GetValue: the buffer is filled first, then the set call
            // reads it.
            Details(controlType, (mixer, details) => { Marshal.WriteInt32(details.paDetails, (int)value); Check(mixerSetControlDetails(mixer, ref details, 0)); });
        }

        /// <summary>
        /// Runs the action on the details of the control's single (uniform) value.
        /// </summary>
        private static void Details(uint controlType, Action<IntPtr, MIXERCONTROLDETAILS> action)
        {
            IntPtr mixer;
            Check(mixerOpen(out mixer, 0, IntPtr.Zero, IntPtr.Zero, 0));
            // The buffer holds 4 bytes, one 32-bit value for a single channel, matching cbDetails
            // = 4 and cChannels = 1 below.
            IntPtr value = Marshal.AllocHGlobal(4);
            try
            {
                action(mixer, new MIXERCONTROLDETAILS
                {
                    cbStruct = (uint)Marshal.SizeOf(typeof(MIXERCONTROLDETAILS)),
                    dwControlID = GetControl(mixer, controlType).dwControlID,
                    cChannels = 1,
                    cbDetails = 4,
                    paDetails = value
                });
            }
            finally
            {
                // The buffer and the handle are released whether or not the action threw.
                Marshal.FreeHGlobal(value);
                mixerClose(mixer);
            }
        }

        private static void Check(int result)
        {
            // winmm calls report success as zero; any other code is thrown with its number in the
            // message.
            if (result != 0)
            {
                throw new InvalidOperationException("Mixer error " + result);
            }
        }

        /// <summary>
        /// Pack = 1 with fixed-length ANSI strings marshalled in place, for use with the A-suffixed
        /// calls.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        private struct MIXERLINE
        {
            public uint cbStruct;
            public uint dwDestination;
            public uint dwSource;
            public uint dwLineID;
            public uint fdwLine;
            public IntPtr dwUser;
            public uint dwComponentType;
            public uint cChannels;
            public uint cConnections;
            public uint cControls;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public string szShortName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string szName;
            public uint dwType;
            public uint dwDeviceID;
            public ushort wMid;
            public ushort wPid;
            public uint vDriverVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string szPname;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        private struct MIXERCONTROL
        {
            public uint cbStruct;
            public uint dwControlID;
            public uint dwControlType;
            public uint fdwControl;
            public uint cMultipleItems;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public string szShortName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string szName;
            /// <summary>
            /// lMinimum and lMaximum are what MinVolume and MaxVolume report; reserved keeps room
            /// for the rest of the structure the driver writes, so cbStruct covers it.
            /// </summary>
            public int lMinimum;
            public int lMaximum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)] public uint[] reserved;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct MIXERLINECONTROLS
        {
            public uint cbStruct;
            public uint dwLineID;
            public uint dwControlType;
            public uint cControls;
            public uint cbmxctrl;
            public IntPtr pamxctrl;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct MIXERCONTROLDETAILS
        {
            public uint cbStruct;
            public uint dwControlID;
            public uint cChannels;
            /// <summary>
            /// hwndOwner is left at zero.
            /// </summary>
            public IntPtr hwndOwner;
            public uint cbDetails;
            public IntPtr paDetails;
        }

        /// <summary>
        /// Every import returns an int result code that Check treats as success only when it is
        /// zero.
        /// </summary>
        [DllImport("winmm.dll")]
        private static extern int mixerOpen(out IntPtr phmx, uint uMxId, IntPtr dwCallback, IntPtr dwInstance, uint fdwOpen);

        [DllImport("winmm.dll")]
        private static extern int mixerClose(IntPtr hmx);

        [DllImport("winmm.dll")]
        private static extern int mixerGetLineInfoA(IntPtr hmxobj, ref MIXERLINE pmxl, uint fdwInfo);

        [DllImport("winmm.dll")]
        private static extern int mixerGetLineControlsA(IntPtr hmxobj, ref MIXERLINECONTROLS pmxlc, uint fdwControls);

        [DllImport("winmm.dll")]
        private static extern int mixerGetControlDetailsA(IntPtr hmxobj, ref MIXERCONTROLDETAILS pmxcd, uint fdwDetails);

        [DllImport("winmm.dll")]
        private static extern int mixerSetControlDetails(IntPtr hmxobj, ref MIXERCONTROLDETAILS pmxcd, uint fdwDetails);
    }
}
