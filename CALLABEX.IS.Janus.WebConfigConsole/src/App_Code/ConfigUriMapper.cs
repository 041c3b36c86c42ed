/*
 * Maps friendly navigation URIs to their real relative page URIs. Matching is on the exact
 * original string, and unmapped URIs pass through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Navigation;

namespace CALLABEX.IS.Janus.WebConfigConsole.App_Code
{
    public class ConfigUriMapper : UriMapperBase
    {
        private readonly Dictionary<string, Uri> moduleMap = new Dictionary<string, Uri>();

        public int Count { get { return moduleMap.Count; } }

        public void AddUriMap(string sFriendlyUri, string sMappedUri)
        {
            // Duplicate friendly URIs are ignored, so the first mapping added wins.
            if (!moduleMap.Keys.Contains(sFriendlyUri))
            {
                moduleMap.Add(sFriendlyUri, new Uri(sMappedUri, UriKind.Relative));
            }
        }

        public void Clear()
        {
            moduleMap.Clear();
        }

        public bool IsMapped(Uri uri)
        {
            return moduleMap.Keys.Contains(uri.OriginalString);
        }

        public override Uri MapUri(Uri uri)
        {
            if (IsMapped(uri))
            {
                // For example, with "/Users" mapped to "Views/Users.xaml", a request for "/Users"
                // returns the page URI, but "/Users?id=1" is not matched and is returned as is.
                return moduleMap[uri.OriginalString];
            }

            return uri;
        }

    }
}
