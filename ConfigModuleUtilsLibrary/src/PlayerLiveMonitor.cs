using System.Configuration;
using CALLABEX.IS.Janus;

namespace ConfigModuleUtilsLibrary
{
    public interface IPlayerLiveMonitor
    {
        string BaseUrl { get; }
    }

    /// <summary>
    /// The signage player's local HTTP address, from the host's appSetting PlayerUrl; it ends with a slash.
    /// </summary>
    [RegisteredService(typeof(IPlayerLiveMonitor))]
    public class PlayerLiveMonitor : IPlayerLiveMonitor
    {
        public string BaseUrl
        {
            get
            {
                string url = ConfigurationManager.AppSettings["PlayerUrl"] ?? "http://127.0.0.1:25050/";
                return url.EndsWith("/") ? url : url + "/";
            }
        }
    }
}
