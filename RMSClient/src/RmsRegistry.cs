/*
 * Static helpers that read, write and delete Windows registry keys and values in a chosen hive. A
 * value path is a key path and a value name joined by backslashes, which RmsRegistryPaths.Split
 * takes apart; leading backslashes on key paths are trimmed before opening. Each call maps the
 * hive to its root key through GetBaseKey, then opens subkeys read-only for queries or writable
 * with creation for writes, so SetValue creates missing keys while DeleteValue, GetValue and
 * GetSubKeyNames leave absent keys alone. Value-name lookups ignore case.
 */
namespace RMSClient
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Win32;

    public static class RmsRegistry
    {
        /// <summary>
        /// Deletes a subkey
        /// </summary>
        /// <param name="hive"></param>
        /// <param name="keyPath"></param>
        public static void DeleteKey(RegistryHive hive, string keyPath)
        {
            using (RegistryKey regKey = GetBaseKey(hive))
            {
                // DeleteSubKey takes a path relative to the hive root, so one leading backslash is
                // dropped, turning "\Software\App" into "Software\App".
                if (keyPath.StartsWith(@"\"))
                {
                    keyPath = keyPath.Substring(1, keyPath.Length - 1);
                }
                // This overload throws when the key does not exist or still has subkeys.
                regKey.DeleteSubKey(keyPath);
            }
        }

        /// <summary>
        /// Deletes a registry value
        /// </summary>
        /// <param name="hive"></param>
        /// <param name="valuePath"></param>
        public static void DeleteValue(RegistryHive hive, string valuePath)
        {
            RegistryKey baseKey = GetBaseKey(hive);
            RmsRegistryPaths registryPath = RmsRegistryPaths.Split(valuePath);

            // The existence check comes first because OpenWriteableSubKey creates missing keys;
            // without it, deleting a value under an absent key would create that empty key.
            if (KeyExists(hive, registryPath.Key))
            {
                RegistryKey regKey = OpenWriteableSubKey(baseKey, registryPath.Key);

                // Checking first avoids the exception RegistryKey.DeleteValue raises for a name
                // that is not present.
                if (RegKeyContainsValue(regKey, registryPath.Value))
                {
                    regKey.DeleteValue(registryPath.Value);
                }
            }
        }

        /// <summary>
        /// Gets the subkeys of the specified subkey
        /// </summary>
        /// <param name="hive"></param>
        /// <param name="keyPath"></param>
        /// <returns></returns>
        public static IEnumerable<string> GetSubKeyNames(RegistryHive hive, string keyPath)
        {
            List<string> names = new List<string>();

            RegistryKey baseKey = GetBaseKey(hive);

            // A missing key yields an empty list rather than null.
            if (KeyExists(hive, keyPath))
            {
                RegistryKey regKey = OpenReadableSubKey(baseKey, keyPath);
                names = regKey.GetSubKeyNames().ToList();
            }

            return names;
        }

        public static object GetValue(RegistryHive hive, string valuePath)
        {
            RegistryKey baseKey = GetBaseKey(hive);
            RmsRegistryPaths registryPath = RmsRegistryPaths.Split(valuePath);

            // A missing key and a missing value both give null, so callers cannot tell the two
            // apart.
            RegistryKey regKey = OpenReadableSubKey(baseKey, registryPath.Key);
            if (regKey != null)
            {
                string sValueName = registryPath.Value;
                if (RegKeyContainsValue(regKey, sValueName))
                {
                    return regKey.GetValue(sValueName);
                }
            }
            return null;
        }

        public static void SetValue(RegistryHive hive, RegistryValueKind type, string valuePath, object value)
        {
            RegistryKey baseKey = GetBaseKey(hive);
            RmsRegistryPaths registryPath = RmsRegistryPaths.Split(valuePath);

            // The key path is created if missing, so writing "Software\App\Mode" makes
            // "Software\App" first, then sets "Mode" with the given kind.
            RegistryKey regKey = OpenWriteableSubKey(baseKey, registryPath.Key);

            string sValueName = registryPath.Value;
            regKey.SetValue(sValueName, value, type);
        }

        public static bool KeyExists(RegistryHive hive, string keyPath)
        {
            RegistryKey baseKey = GetBaseKey(hive);

            // Read-only open, so checking existence never creates the key.
            RegistryKey regKey = OpenReadableSubKey(baseKey, keyPath);
            return regKey != null;
        }

        public static bool ValueExists(RegistryHive hive, string valuePath)
        {
            RegistryKey baseKey = GetBaseKey(hive);
            RmsRegistryPaths registryPath = RmsRegistryPaths.Split(valuePath);


            RegistryKey regKey = OpenReadableSubKey(baseKey, registryPath.Key);
            return regKey != null && RegKeyContainsValue(regKey, registryPath.Value);
        }

        private static RegistryKey OpenReadableSubKey(RegistryKey baseKey, string keyName)
        {
            return OpenSubKey(baseKey, keyName, false, false);
        }

        private static RegistryKey OpenWriteableSubKey(RegistryKey baseKey, string keyName)
        {
            return OpenSubKey(baseKey, keyName, true, true);
        }

        private static RegistryKey OpenSubKey(RegistryKey baseKey, string keyName, bool writable, bool forceCreate)
        {
            // Every leading backslash is trimmed, so "\\Software\App" opens "Software\App".
            string cleanKeyName = keyName.TrimStart(@"\".ToCharArray());
            RegistryKey regKey = baseKey.OpenSubKey(cleanKeyName, writable);
            // Only writable opens create; CreateSubKey also makes missing intermediate keys and
            // returns the key open for writing.
            if (forceCreate && regKey == null)
            {
                regKey = baseKey.CreateSubKey(cleanKeyName);
            }

            return regKey;
        }

        private static RegistryKey GetBaseKey(RegistryHive hive)
        {
            RegistryKey regKey = null;
            // A hive not listed here, such as RegistryHive.DynData, leaves the result null.
            switch (hive)
            {
                case RegistryHive.CurrentUser:
                    regKey = Registry.CurrentUser;
                    break;
                case RegistryHive.LocalMachine:
                    regKey = Registry.LocalMachine;
                    break;
                case RegistryHive.ClassesRoot:
                    regKey = Registry.ClassesRoot;
                    break;
                case RegistryHive.Users:
                    regKey = Registry.Users;
                    break;
                case RegistryHive.PerformanceData:
                    regKey = Registry.PerformanceData;
                    break;
                case RegistryHive.CurrentConfig:
                    regKey = Registry.CurrentConfig;
                    break;
            }
            return regKey;
        }

        public static byte[] ReadBinaryValue(RegistryHive hive, string path, byte[] defaultValue)
        {
            object value = GetValue(hive, path);
            // A stored value of another kind, such as a string, makes this cast throw.
            return value != null ? (byte[])value : defaultValue;
        }

        private static bool RegKeyContainsValue(RegistryKey regKey, string valueName)
        {
            // Both sides are lower-cased, so a lookup for "Mode" matches a stored value named
            // "mode".
            return regKey.GetValueNames().Select(name => name.ToLower()).Contains(valueName.ToLower());
        }

        public static string ReadStringValue(RegistryHive hive, string path, string defaultValue)
        {
            object value = GetValue(hive, path);
            // Any non-null value is turned into text through ToString, so a DWORD holding 5 is
            // returned as "5".
            return value == null ? defaultValue : value.ToString();
        }
    }
}
