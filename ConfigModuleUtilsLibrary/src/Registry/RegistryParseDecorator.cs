/*
 * Converts between .NET types and raw registry values on top of an IRegistry. Booleans ride on the
 * integer methods, integers are stored as signed DWORDs and read back as unsigned, and strings
 * pass through as REG_SZ. Reads fall back to the caller's default when the value comes back null,
 * while existence checks, sub-key listing and deletion pass straight through.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace ConfigModuleUtilsLibrary.Registry
{
    /// <summary>
    /// Typed reads and writes over a registry: booleans and integers are DWORDs (1 is true), text is REG_SZ.
    /// A missing value reads as the default given.
    /// </summary>
    public class RegistryParseDecorator
    {
        private readonly IRegistry registry;

        public RegistryParseDecorator(IRegistry registry)
        {
            this.registry = registry;
        }

        public bool ReadBooleanValue(RegistryHive hive, string valuePath, bool defaultValue)
        {
            // Any nonzero stored DWORD reads as true; the default is mapped to 1 or 0 first, so a
            // missing value still returns the caller's default.
            return ReadIntegerValue(hive, valuePath, defaultValue ? 1u : 0u) != 0;
        }

        public void WriteBooleanValue(RegistryHive hive, string valuePath, bool value)
        {
            WriteIntegerValue(hive, valuePath, value ? 1u : 0u);
        }

        public uint ReadIntegerValue(RegistryHive hive, string valuePath, uint defaultValue)
        {
            object value = registry.GetValue(hive, valuePath);
            // The unchecked casts round-trip the full uint range: 4294967295 is written as -1, and
            // an int -1 read back becomes 4294967295.
            return value == null ? defaultValue : unchecked((uint)Convert.ToInt32(value));
        }

        public void WriteIntegerValue(RegistryHive hive, string valuePath, uint value)
        {
            registry.SetValue(hive, RegistryValueKind.DWord, valuePath, unchecked((int)value));
        }

        public string ReadStringValue(RegistryHive hive, string valuePath, string defaultValue)
        {
            object value = registry.GetValue(hive, valuePath);
            // A value that is not a string is returned in its ToString form.
            return value == null ? defaultValue : value.ToString();
        }

        public void WriteStringValue(RegistryHive hive, string valuePath, string value)
        {
            registry.SetValue(hive, RegistryValueKind.String, valuePath, value);
        }

        public bool KeyExists(RegistryHive hive, string keyPath)
        {
            return registry.KeyExists(hive, keyPath);
        }

        public bool ValueExists(RegistryHive hive, string valuePath)
        {
            return registry.ValueExists(hive, valuePath);
        }

        public IEnumerable<string> GetSubKeyNames(RegistryHive hive, string keyPath)
        {
            return registry.GetSubKeyNames(hive, keyPath);
        }

        public void DeleteKey(RegistryHive hive, string keyPath)
        {
            registry.DeleteKey(hive, keyPath);
        }
    }
}
