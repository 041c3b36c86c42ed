using System;
using System.IO;
using System.Reflection;

namespace Updater.Utilities
{
    public static class Utils
    {
        private static readonly uint[] CrcTable = MakeCrcTable();

        /// <summary>
        /// The folder of the running program.
        /// </summary>
        public static string AppPath()
        {
            return Path.GetDirectoryName((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location);
        }

        /// <summary>
        /// The standard CRC-32 (IEEE 802.3) of the data.
        /// </summary>
        public static uint GetCrcChecksum(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc = CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            return ~crc;
        }

        /// <summary>
        /// True for a Windows executable image (a DLL or EXE), which starts with the "MZ" signature.
        /// </summary>
        public static bool IsExecutable(string path)
        {
            using (var file = File.OpenRead(path))
            {
                return file.ReadByte() == 'M' && file.ReadByte() == 'Z';
            }
        }

        private static uint[] MakeCrcTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }
    }
}
