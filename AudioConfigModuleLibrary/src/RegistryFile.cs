using System;
using System.Runtime.InteropServices;

namespace AudioConfigModuleLibrary
{
    /// <summary>
    /// Used to load off-line registry hive files.
    /// </summary>
    public class RegistryFile
    {
        #region Private Member Variables ...

        /// <summary>
        /// FormatMessage flags: let the system allocate the buffer, look up system messages, and
        /// ignore insert sequences.
        /// </summary>
        private const uint FormatMessageAllocateBuffer = 0x00000100;
        private const uint FormatMessageIgnoreInserts = 0x00000200;
        private const uint FormatMessageFromSystem = 0x00001000;
        /// <summary>
        /// Static and shared across calls, so concurrent Load or UnLoad calls race on it.
        /// </summary>
        private static int returnCode;

        #endregion Private Member Variables ...

        #region External Function Declarations ...
        [DllImport("Kernel32.dll", SetLastError = true)]
        private static extern uint FormatMessage(uint flags, IntPtr source, uint messageId, uint languageId, ref IntPtr buffer, uint size, IntPtr arguments);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr LocalFree(IntPtr hMem);

        #endregion External Function Declarations ...

        #region Public Methods ...

        /// <summary>
        /// Loads a registry hive file and makes it available inside the registry tree - HKEY_USERS.
        /// </summary>
        /// <param name="fileName">Registry file to load.</param>
        /// <param name="keyName">The key name under which the hive is loaded in the Registry. This value must be unique on the entire system.</param>
        /// <returns>Returns an empty string if no error has occured, otherwise the error message associated with the last error will be returned.</returns>
        public static string Load(string keyName, string fileName)
        {
            // Restore and backup privileges must be enabled in the process token before RegLoadKey
            // will succeed.
            SetPrivileges();
            returnCode = RegistryFileWin32.RegLoadKey(RegistryFileWin32.HKEY_USERS, keyName, fileName);
            return CheckReturnCode(returnCode);
        }

        /// <summary>
        /// Zero means success and yields an empty string. Otherwise the system text for the code is
        /// returned, or an empty string if the lookup fails.
        /// </summary>
        private static string CheckReturnCode(int returnCode)
        {
            string buffer = string.Empty;
            if (returnCode != 0)
            {
                IntPtr lpMsgBuf = IntPtr.Zero;
                // The code is treated as a system error number. Language 0 lets the system choose
                // the language.
                uint result = FormatMessage(FormatMessageAllocateBuffer | FormatMessageFromSystem | FormatMessageIgnoreInserts, IntPtr.Zero, (uint)returnCode, 0, ref lpMsgBuf, 0, IntPtr.Zero);

                if (result != 0)
                {
                    buffer = Marshal.PtrToStringAnsi(lpMsgBuf);
                }

                // Frees the buffer FormatMessage allocated. Freeing a zero pointer is harmless.
                LocalFree(lpMsgBuf);
            }

            return buffer;
        }

        /// <summary>
        /// Unloads a registry hive file and makes it unavailable inside the registry tree - HKEY_USERS.
        /// </summary>
        /// <param name="keyName">KeyName that you want to unload. This value was defined while loading a file through Load method. </param>
        /// <returns>Returns an empty string if no error has occured, otherwise the error message associated with the last error will be returned.</returns>
        public static string UnLoad(string keyName)
        {
            SetPrivileges();
            // The key name must match the one used in Load.
            returnCode = RegistryFileWin32.RegUnLoadKey(RegistryFileWin32.HKEY_USERS, keyName);
            return CheckReturnCode(returnCode);
        }

        #region Private Methods ...

        /// <summary>
        /// Return values are ignored, so a failure here only shows up later as an error from
        /// RegLoadKey or RegUnLoadKey. The token handle is never closed.
        /// </summary>
        private static void SetPrivileges()
        {
            int tokenHandle = 0;
            var tokenPriv = new TOKEN_PRIVILEGES();
            var tokenPriv2 = new TOKEN_PRIVILEGES();
            var luid = new LUID();
            var luid2 = new LUID();

            RegistryFileWin32.OpenProcessToken(
                RegistryFileWin32.GetCurrentProcess(),
                RegistryFileWin32.TOKEN_ADJUST_PRIVILEGES | RegistryFileWin32.TOKEN_QUERY,
                ref tokenHandle);

            //Lookup the LUID key for the restore privilege.
            RegistryFileWin32.LookupPrivilegeValue(null, "SeRestorePrivilege", ref luid);

            //Lookup the LUID key for the backup privilege.
            RegistryFileWin32.LookupPrivilegeValue(null, "SeBackupPrivilege", ref luid2);

            tokenPriv.PrivilegeCount = 1;
            tokenPriv.Attributes = RegistryFileWin32.SE_PRIVILEGE_ENABLED;
            tokenPriv.Luid = luid;

            tokenPriv2.PrivilegeCount = 1;
            tokenPriv2.Attributes = RegistryFileWin32.SE_PRIVILEGE_ENABLED;
            tokenPriv2.Luid = luid2;
            // Each privilege is enabled in its own call, since each struct holds exactly one LUID
            // and attribute pair.
            RegistryFileWin32.AdjustTokenPrivileges(tokenHandle, 0, ref tokenPriv, 1024, 0, 0);
            RegistryFileWin32.AdjustTokenPrivileges(tokenHandle, 0, ref tokenPriv2, 1024, 0, 0);
        }

        #endregion Private Methods ...

        #endregion Public Methods ...
    }
}
