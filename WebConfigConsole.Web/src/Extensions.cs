/*
 * Adds a string extension that returns the Base64 text of the SHA-1 hash of the string's UTF-8
 * bytes; a 20-byte digest gives 28 characters.
 */
namespace WebConfigConsole.Web
{
    using System.Security.Cryptography;
    using System.Text;

    public static class Extensions
    {
        public static string SHA1Hash(this string sValue)
        {
            SHA1Managed sha1 = new SHA1Managed();
            byte[] valueBytes = sha1.ComputeHash(Encoding.UTF8.GetBytes(sValue));
            return System.Convert.ToBase64String(valueBytes);
        }
    }
}
