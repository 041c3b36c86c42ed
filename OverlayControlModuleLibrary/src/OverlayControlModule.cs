using ConfigModuleUtilsLibrary;
using Unity;
using System;

namespace OverlayControlModuleLibrary
{
    public class OverlayControlModule
    {
        [Dependency]
        public IHttpService HttpService { get; set; }

        [Dependency]
        public IPlayerLiveMonitor PlayerLiveMonitor { get; set; }

        public string ToggleDiagnosticOverlay(string value)
        {
            // Boolean.Parse accepts only "true" or "false" in any letter case, so other text
            // throws before any request is sent.
            var show = Boolean.Parse(value);
            var action = show ? "show" : "hide";
            // BaseUrl is joined as plain text, so it must end with its own slash.
            var uri = new Uri(PlayerLiveMonitor.BaseUrl + "diagnostics?action=" + action);

            HttpService.RetrieveUri(uri);

            return "";
        }
    }
}
