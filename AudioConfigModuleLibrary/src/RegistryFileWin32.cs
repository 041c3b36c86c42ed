using System;
using System.Runtime.InteropServices;

namespace AudioConfigModuleLibrary
{
    /// <summary>
    /// Win32 API declarations.
    /// </summary>
    public struct LUID
    {
        public int LowPart;
        public int HighPart;
    }

    /// <summary>
    /// Field order matters for marshalling. Win32 lays this out as a count followed by LUID and
    /// attributes, and this struct keeps that order.
    /// </summary>
    public struct TOKEN_PRIVILEGES
    {
        public int PrivilegeCount;
        public LUID Luid;
        public int Attributes;
    }

    /// <summary>
    /// Win32 API declarations.
    /// </summary>
    public class RegistryFileWin32
    {
        public const int TOKEN_ADJUST_PRIVILEGES = 0x0020;
        public const int TOKEN_QUERY = 0x00000008;
        public const int SE_PRIVILEGE_ENABLED = 0x00000002;
        public const string SE_RESTORE_NAME = "SeRestorePrivilege";
        public const string SE_BACKUP_NAME = "SeBackupPrivilege";
        /// <summary>
        /// The predefined HKEY_USERS handle value. Hives loaded here appear under HKEY_USERS.
        /// </summary>
        public const uint HKEY_USERS = 0x80000003;

        #region External Function Declarations ...
        /// <fucnction name="OpenProcessToken" scope="external">
        /// <remarks>
        ///     To obtain adjust and query privileges, call OpenProcessToken as below.
        ///     <para>OpenProcessToken(GetCurrentProcess(), TOKEN_ADJUST_PRIVILEGES or TOKEN_QUERY, ByRef TokenHandle)</para>
        /// </remarks>
        /// <param name="processHandle">Process Handle.</param>
        /// <params name="desiredAccess">Represents the access privilege for the TOKEN. 32 for Adjust, 8 for Query.</params>
        /// <param name="tokenHandle">Token Handle</param>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
        public static extern int OpenProcessToken(int processHandle, int desiredAccess, ref Int32 tokenHandle);

        /// <summary>
        /// Returns the pseudo-handle for the current process, which needs no closing.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetCurrentProcess();

        [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
        public static extern int LookupPrivilegeValue(string systemName, string name, [MarshalAs(UnmanagedType.Struct)] ref LUID luid);

        /// <summary>
        /// A disablePrivs of 0 enables the given privileges. Zero previousState and returnLength
        /// mean the previous state is not requested.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
        public static extern int AdjustTokenPrivileges(int tokenHandle, int disablePrivs, [MarshalAs(UnmanagedType.Struct)] ref TOKEN_PRIVILEGES newState, int bufferLength, int previousState, int returnLength);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int RegLoadKey(uint hKey, string subKey, string file);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int RegUnLoadKey(uint hKey, string subKey);

        #endregion External Function Declarations ...

        #region Structures and Variables ...

        public string ShortName;
        #endregion Structures and Variables ...
    }
}
