using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Updater.Utilities
{
    public static class Utils
    {
        /// <summary>
        /// The environment variable that holds the pass phrase for Encrypt; the key is never
        /// kept in the code.
        /// </summary>
        private const string KeyVariable = "UPDATER_ENCRYPTION_KEY";

        private static readonly uint[] CrcTable = MakeCrcTable();

        /// <summary>
        /// The folder of the running program.
        /// </summary>
        public static string AppPath()
        {
            return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        }

        /// <summary>
        /// Encrypts the UTF-8 text with AES-256-CBC and returns it in Base64. Key and IV are
        /// derived (PBKDF2) from the pass phrase in the UPDATER_ENCRYPTION_KEY environment
        /// variable, so the same text and phrase always give the same result.
        /// </summary>
        public static string Encrypt(string text)
        {
            string phrase = Environment.GetEnvironmentVariable(KeyVariable);
            if (string.IsNullOrEmpty(phrase))
            {
                throw new InvalidOperationException("No encryption key: set " + KeyVariable + ".");
            }
            using (var derive = new Rfc2898DeriveBytes(phrase, Encoding.UTF8.GetBytes("Updater.Utilities"), 10000))
            using (Aes aes = Aes.Create())
            {
                aes.Key = derive.GetBytes(32);
                aes.IV = derive.GetBytes(16);
                byte[] plain = Encoding.UTF8.GetBytes(text);
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
                }
            }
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
