/*
 * Implements IRegistry by passing every call, with its arguments unchanged, to the static
 * RmsRegistry class. Because it is registered as the IRegistry service, code such as
 * RegistryParseDecorator can take the interface rather than call RmsRegistry directly.
 */
using System.Collections.Generic;
using CALLABEX.IS.Janus;
using Microsoft.Win32;
using RMSClient;

namespace ConfigModuleUtilsLibrary.Registry
{
    /// <summary>
    /// Registry access by path: "\SOFTWARE\...\Key\Value", the last part naming the value.
    /// </summary>
    public interface IRegistry
    {
        /// <summary>
        /// Despite the parameter name, key is a full value path whose last part names the value, as
        /// RegistryParseDecorator passes it.
        /// </summary>
        object GetValue(RegistryHive hive, string key);
        void SetValue(RegistryHive hive, RegistryValueKind kind, string path, object value);
        IEnumerable<string> GetSubKeyNames(RegistryHive hive, string keyPath);
        bool KeyExists(RegistryHive hive, string keyPath);
        bool ValueExists(RegistryHive hive, string valuePath);
        void DeleteKey(RegistryHive hive, string keyPath);
    }

    [RegisteredService(typeof(IRegistry))]
    public class RegistryService : IRegistry
    {
        public object GetValue(RegistryHive hive, string key)
        {
            return RmsRegistry.GetValue(hive, key);
        }

        public void SetValue(RegistryHive hive, RegistryValueKind kind, string path, object value)
        {
            RmsRegistry.SetValue(hive, kind, path, value);
        }

        public IEnumerable<string> GetSubKeyNames(RegistryHive hive, string keyPath)
        {
            return RmsRegistry.GetSubKeyNames(hive, keyPath);
        }

        public bool KeyExists(RegistryHive hive, string keyPath)
        {
            return RmsRegistry.KeyExists(hive, keyPath);
        }

        public bool ValueExists(RegistryHive hive, string valuePath)
        {
            return RmsRegistry.ValueExists(hive, valuePath);
        }

        public void DeleteKey(RegistryHive hive, string keyPath)
        {
            RmsRegistry.DeleteKey(hive, keyPath);
        }
    }
}
