// Stand-in for the Silverlight plug-in host (System.Windows.Interop.SilverlightHost), which Silverlight hands the client as
// Application.Current.Host. Source is the address the client was loaded from: Silverlight takes it from the page that
// holds the plug-in; here the client is started as a program and the address of the client package in the web folder
// is its first argument (for example http://127.0.0.1:8080/ClientBin/CALLABEX.IS.Janus.WebConfigConsole.xap).
namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public static readonly SilverlightHost Current = new SilverlightHost();

        public SilverlightHost()
        {
            string[] arguments = Environment.GetCommandLineArgs();
            Uri source;
            if (arguments.Length > 1 && Uri.TryCreate(arguments[1], UriKind.Absolute, out source))
            {
                Source = source;
            }
        }

        public Uri Source { get; set; }
    }
}
