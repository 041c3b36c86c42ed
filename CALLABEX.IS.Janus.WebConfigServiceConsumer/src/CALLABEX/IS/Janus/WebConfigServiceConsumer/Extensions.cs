/*
 * Adds a string extension that hashes the string's UTF-8 bytes with SHA-1 and returns the 20-byte
 * digest as a 28-character Base64 string; a null string throws.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer
{
    public static class Extensions
    {
        public static string SHA1Hash(this String sValue)
        {
            var SHA1 = new SHA1Managed();
            var data = SHA1.ComputeHash(Encoding.UTF8.GetBytes(sValue));
            return Convert.ToBase64String(data);
        }
    }
}
