/*
 * Exposes the host program's appSettings through IConfigurationManager, so callers read settings
 * through the interface rather than the static ConfigurationManager.
 */
using System.Collections.Specialized;
using System.Configuration;
using CALLABEX.IS.Janus;

namespace ConfigModuleUtilsLibrary
{
    public interface IConfigurationManager
    {
        NameValueCollection AppSettings { get; }
    }

    /// <summary>
    /// The appSettings of the host program's config file.
    /// </summary>
    [RegisteredService(typeof(IConfigurationManager))]
    public class ConfigurationManagerService : IConfigurationManager
    {
        public NameValueCollection AppSettings
        {
            // Each get returns ConfigurationManager.AppSettings as it stands, and a missing key
            // reads as null.
            get { return ConfigurationManager.AppSettings; }
        }
    }
}
