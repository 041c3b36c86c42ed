using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace ISPlayerAppCaretaker
{
    public interface IRegistry<T>
    {
        T Settings { get; }
        void Refresh();
    }

    #region Win32

    static class Win32
    {
        #region Consts

        /// <summary>
        /// As a DWORD, -1 becomes 0xFFFFFFFF, which WaitForSingleObject treats as no timeout.
        /// </summary>
        public const int INFINITE = -1;
        public const ulong HKEY_LOCAL_MACHINE = 0x80000002;
        /// <summary>
        /// Reports value additions, deletions and changes; it needs a cast to int for notifyFilter.
        /// </summary>
        public const long REG_NOTIFY_CHANGE_LAST_SET = 0x00000004L;
        /// <summary>
        /// KEY_READ access mask, which includes the right to request change notification.
        /// </summary>
        public const int SAM_KEY_READ = 0x20019;

        #endregion Consts

        #region Win32 Functions
        [DllImport("kernel32.dll")]
        public static extern UIntPtr CreateEvent(UIntPtr eventAttributes, bool manualReset, bool initialState, string name);

        [DllImport("advapi32.dll")]
        public static extern IntPtr RegOpenKey(IntPtr key, string subKey, out IntPtr resultSubKey);

        /// <summary>
        /// With async true, regEvent is signalled on the next change; each call arms only one
        /// notification.
        /// </summary>
        [DllImport("advapi32.dll")]
        public static extern long RegNotifyChangeKeyValue(UIntPtr key, bool watchSubTree, int notifyFilter, UIntPtr regEvent, bool async);

        [DllImport("kernel32.dll")]
        public static extern long WaitForSingleObject(UIntPtr handle, int timeOut);

        [DllImport("kernel32.dll")]
        public static extern IntPtr CloseHandle(UIntPtr handle);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
        public static extern int RegOpenKeyEx(
               UIntPtr hKey,
               string subKey,
               int ulOptions,
               int samDesired,
               out UIntPtr hkResult);
        #endregion Win32 Functions

    }

    #endregion Win32
}
