// Stand-in for Silverlight's HyperlinkButton: a button that, when clicked, sends the browser to NavigateUri (through the
// page bridge, which keeps the address) besides raising Click.
namespace System.Windows.Controls
{
    using System.Windows.Browser;

    public class HyperlinkButton : Button
    {
        public Uri NavigateUri { get; set; }

        protected override void OnClick()
        {
            base.OnClick();
            if (NavigateUri != null)
            {
                HtmlPage.Window.Navigate(NavigateUri);
            }
        }
    }
}
