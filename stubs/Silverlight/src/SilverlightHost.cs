// Stand-in for the Silverlight plug-in host (System.Windows.Interop.SilverlightHost), which Silverlight hands the client as
// Application.Current.Host. Source is the address the client was loaded from: Silverlight takes it from the page that
// holds the plug-in; here the program that hosts the client sets it before the first service call.
namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public static readonly SilverlightHost Current = new SilverlightHost();

        public Uri Source { get; set; }
    }
}
