// Stand-in for Silverlight's bridge to the page that holds the plug-in (System.Windows.Browser): the browser's user agent and
// the page's script and navigation. There is no page here: the host program sets the user agent, the page script the
// client runs is not run, and an address the client sends the browser to is opened in the system's browser.
namespace System.Windows.Browser
{
    using System.Diagnostics;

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
        public void Navigate(Uri navigateToUri)
        {
            Process.Start(navigateToUri.ToString());
        }

        public object Eval(string code)
        {
            return null;
        }
    }
}
