using System;
using System.Text;
using System.Security.Cryptography;

namespace ISPlayerAppCaretaker
{
    public static class ADE
    {
        private const string guid = "{65801D71-2149-4715-A818-E77E72E25F33}";

        public static string GetLicenseCode(string mac)
        {
            try
            {
                MD5 md5 = new MD5CryptoServiceProvider();
                // Encoding.Default follows the system code page, so non-ASCII input may hash
                // differently per machine.
                byte[] data = md5.ComputeHash(Encoding.Default.GetBytes(mac + guid));

                // The result is "$" plus 32 uppercase hex digits.
                return "$" + BitConverter.ToString(data).Replace("-", "");
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
