// Stand-in for Silverlight's HyperlinkButton: a button that, when clicked, opens NavigateUri in the system's browser
// besides raising Click. NavigateUri is a dependency property, so it can be bound.
namespace System.Windows.Controls
{
    using System.Diagnostics;

    public class HyperlinkButton : Button
    {
        public static readonly DependencyProperty NavigateUriProperty =
            DependencyProperty.Register("NavigateUri", typeof(Uri), typeof(HyperlinkButton));

        public Uri NavigateUri
        {
            get { return (Uri)GetValue(NavigateUriProperty); }
            set { SetValue(NavigateUriProperty, value); }
        }

        protected override void OnClick()
        {
            base.OnClick();
            if (NavigateUri != null)
            {
                Process.Start(NavigateUri.ToString());
            }
        }
    }
}
