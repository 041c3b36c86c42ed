// Stand-in for Silverlight's navigation URI mapper (System.Windows.Controls.Navigation): it turns the address a frame is
// asked to show into the address of the page. WPF's Frame has no mapper; UseUriMapper has the frame ask it before each
// navigation and go to the mapped address instead. WPF hands the frame's handlers the address relative to the
// application ("Network" for "/Network"): the mapper is asked with the leading '/' restored. After mapping the handlers
// get the page's address: FriendlyUri gives them the address the frame was asked for, as Silverlight's frame does.
// Asked for the page it already shows, the frame stays as it is with no new Navigated, as Silverlight's frame does.
namespace System.Windows.Navigation
{
    using System.Collections.Generic;
    using System.Windows.Controls;

    public abstract class UriMapperBase
    {
        public abstract Uri MapUri(Uri uri);
    }

    public static class FrameUriMapping
    {
        private static readonly Dictionary<string, Uri> askedForPage = new Dictionary<string, Uri>();

        public static void UseUriMapper(this Frame frame, UriMapperBase uriMapper)
        {
            if (uriMapper == null)
            {
                return;
            }
            frame.Navigating += (sender, e) =>
            {
                Uri mapped = PageUri(uriMapper, e.Uri);
                if (mapped != null)
                {
                    e.Cancel = true;
                    if (frame.CurrentSource != null && Key(frame.CurrentSource) == Key(mapped))
                    {
                        return;
                    }
                    askedForPage[Key(mapped)] = Rooted(e.Uri);
                    frame.Dispatcher.BeginInvoke(new Action(() => frame.Navigate(mapped)));
                }
            };
        }

        /// <summary>
        /// The page the frame goes to instead of the address WPF hands it, or null when the mapper leaves the address as
        /// it is (a page's own address is no friendly address, so it is shown, not mapped again).
        /// </summary>
        public static Uri PageUri(UriMapperBase uriMapper, Uri uri)
        {
            if (uri == null || uri.IsAbsoluteUri)
            {
                return null;
            }
            Uri asked = Rooted(uri);
            Uri mapped = uriMapper.MapUri(asked);
            return mapped != null && mapped.OriginalString != asked.OriginalString ? mapped : null;
        }

        /// <summary>
        /// The address as the frame was asked for it: a mapped page's friendly address, or the address with its leading '/'.
        /// </summary>
        public static Uri FriendlyUri(Uri uri)
        {
            Uri asked;
            if (uri == null || uri.IsAbsoluteUri)
            {
                return uri;
            }
            return askedForPage.TryGetValue(Key(uri), out asked) ? asked : Rooted(uri);
        }

        private static Uri Rooted(Uri uri)
        {
            return new Uri("/" + uri.OriginalString.TrimStart('/'), UriKind.Relative);
        }

        private static string Key(Uri uri)
        {
            return uri.OriginalString.TrimStart('/').ToLowerInvariant();
        }
    }
}
