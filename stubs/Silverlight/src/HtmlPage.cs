// Stand-in for Silverlight's bridge to the page that holds the plug-in (System.Windows.Browser): the browser's user agent and
// the page's script and navigation. There is no page here: the host program sets the user agent and the page script the
// client runs is not run. Sending the page to an address loaded the client again from that address's host (after an IP
// change): here the client program is started again with the client package on the target's host and port, and this one
// ends.
namespace System.Windows.Browser
{
    using System.Diagnostics;
    using System.Reflection;
    using System.Windows.Interop;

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
            Uri package = new Uri(navigateToUri, SilverlightHost.Current.Source.AbsolutePath);
            Process.Start(Assembly.GetEntryAssembly().Location, package.ToString());
            Application.Current.Shutdown();
        }

        public object Eval(string code)
        {
            return null;
        }
    }
}
