/*
 * P/Invoke declarations for the kernel32 loader: a module is loaded with LoadLibraryEx, its
 * exports are looked up with GetProcAddress, and it is released with FreeLibrary.
 */
using System;
using System.Runtime.InteropServices;

namespace Updater.Win32
{
    [Flags]
    public enum LoadLibraryFlags : uint
    {
        DONT_RESOLVE_DLL_REFERENCES = 0x00000001
    }

    /// <summary>
    /// The Windows loader (kernel32).
    /// </summary>
    public static class Win32Api
    {
        /// <summary>
        /// Binds the ANSI entry point explicitly, so the file name is marshalled as an ANSI string.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "LoadLibraryExA", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr LoadLibraryEx(string lpFileName, IntPtr hReservedNull, LoadLibraryFlags dwFlags);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool FreeLibrary(IntPtr hModule);
    }
}
