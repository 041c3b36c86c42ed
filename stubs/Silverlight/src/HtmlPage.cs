// Stand-in for Silverlight's bridge to the page that holds the plug-in (System.Windows.Browser): the browser's user agent and
// the page's script and navigation. There is no browser here; the host program sets the user agent, and the script the
// client runs and the addresses it sends the browser to are kept in order.
namespace System.Windows.Browser
{
    using System.Collections.Generic;

    public static class HtmlPage
    {
        public static readonly BrowserInformation BrowserInformation = new BrowserInformation();
        public static readonly HtmlWindow Window = new HtmlWindow();
    }

    public class BrowserInformation
    {
        public string UserAgent { get; set; } = string.Empty;
    }

    public class HtmlWindow
    {
        public readonly List<string> Scripts = new List<string>();
        public readonly List<Uri> Navigations = new List<Uri>();

        public void Navigate(Uri navigateToUri)
        {
            Navigations.Add(navigateToUri);
        }

        public object Eval(string code)
        {
            Scripts.Add(code);
            return null;
        }
    }
}
