/*
 * Lists DirectSound output devices by calling DirectSoundEnumerate, whose callback appends one
 * DirectSoundDeviceInfo per device to a static list. Each read of AudioDevices starts a new list,
 * runs the enumeration to completion and returns that list. The callback therefore depends on the
 * getter having reset the field first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace AudioConfigModuleLibrary
{
    public static class AudioDeviceEnum
    {
        private delegate bool DsEnumCallback(IntPtr guid, IntPtr description, IntPtr module, IntPtr context);

        private static List<DirectSoundDeviceInfo> devices;

        public static List<DirectSoundDeviceInfo> AudioDevices
        {
            get
            {
                devices = new List<DirectSoundDeviceInfo>();

                DirectSoundEnumerate(EnumCallback, IntPtr.Zero);

                return devices;
            }
        }

        [DllImport("dsound.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint = "DirectSoundEnumerateA", ExactSpelling = true, SetLastError = true)]
        private static extern void DirectSoundEnumerate(DsEnumCallback enumCallback, IntPtr context);

        private static bool EnumCallback(IntPtr guid, IntPtr description, IntPtr module, IntPtr context)
        {
            DirectSoundDeviceInfo device = new DirectSoundDeviceInfo();

            if (guid == IntPtr.Zero)
            {
                device.Guid = Guid.Empty;
            }
            else
            {
                var guidBytes = new byte[16];
                // A non-null pointer addresses a 16-byte GUID, which is copied out and rebuilt as
                // a Guid, while a null pointer becomes Guid.Empty above.
                Marshal.Copy(guid, guidBytes, 0, 16);
                device.Guid = new Guid(guidBytes);
            }

            device.Description = Marshal.PtrToStringAnsi(description);
            device.ModuleName = Marshal.PtrToStringAnsi(module);

            devices.Add(device);

            // Returning true asks DirectSound to go on to the next device.
            return true;
        }
    }
}
