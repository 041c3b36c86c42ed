// Stand-in for Silverlight's navigation URI mapper (System.Windows.Controls.Navigation): it turns the address a frame is
// asked to show into the address of the page. WPF's Frame has no mapper; UseUriMapper has the frame ask it before each
// navigation and go to the mapped address instead.
namespace System.Windows.Navigation
{
    using System.Windows.Controls;

    public abstract class UriMapperBase
    {
        public abstract Uri MapUri(Uri uri);
    }

    public static class FrameUriMapping
    {
        public static void UseUriMapper(this Frame frame, UriMapperBase uriMapper)
        {
            if (uriMapper == null)
            {
                return;
            }
            frame.Navigating += (sender, e) =>
            {
                Uri mapped = e.Uri == null ? null : uriMapper.MapUri(e.Uri);
                if (mapped != null && mapped.OriginalString != e.Uri.OriginalString)
                {
                    e.Cancel = true;
                    frame.Dispatcher.BeginInvoke(new Action(() => frame.Navigate(mapped)));
                }
            };
        }
    }
}
