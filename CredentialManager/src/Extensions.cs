/*
 * Adds a string extension that hashes the value's UTF-8 bytes with SHA-1 and returns the digest as
 * Base64 text.
 */
namespace CredentialManager
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    public static class Extensions
    {
        public static string SHA1Hash(this string sValue)
        {
            SHA1Managed sCrypto = new SHA1Managed();
            byte[] data = sCrypto.ComputeHash(Encoding.UTF8.GetBytes(sValue));
            return Convert.ToBase64String(data);
        }
    }
}
