/*
 * Splits a full registry value path at its last backslash into a key path and a value name;
 * "Software\App\Mode" gives Key "Software\App" and Value "Mode".
 */
namespace RMSClient
{
    using System;
    using System.Linq;

    public class RmsRegistryPaths
    {
        public RmsRegistryPaths(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }

        public string Value { get; set; }

        public static RmsRegistryPaths Split(string fullPath)
        {
            string[] parts = fullPath.Split('\\');

            // A path without a backslash, such as "Mode", has one part and throws; "\Mode" splits
            // into an empty key and "Mode".
            if (parts.GetLength(0) < 2)
            {
                throw new Exception("Full path must contain 2 or more parts");
            }

            string key = string.Join("\\", parts.Take(parts.Count() - 1).ToArray());
            string value = parts[parts.Count() - 1];

            return new RmsRegistryPaths(key, value);
        }
    }
}
