/*
 * Downloads images over HTTP without blocking and returns them through events. RetrieveImage
 * starts an async WebClient read. The completion handler then moves to the UI thread dispatcher,
 * decodes the response stream into a BitmapImage and raises RetrieveComplete with the requested
 * Uri. If reading the result or decoding throws, it raises RetrieveFailed with that exception
 * instead.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.IO;
using System.Net;
using System.Windows.Media.Imaging;
using CALLABEX.IS.Janus.WebConfigServiceConsumer;

namespace JanusViewModels
{
    [WebModuleRegisteredService(typeof(IHttpImageService))]
    public class HttpImageService : IHttpImageService
    {
        #region IImageService Members

        public void RetrieveImage(Uri uri)
        {
            // The requested Uri travels with each download as its user state, so every completion
            // reports the Uri it was started with.
            WebClient webClient = new WebClient();
            webClient.OpenReadCompleted += new OpenReadCompletedEventHandler(webClient_OpenReadCompleted);
            webClient.OpenReadAsync(uri, uri);
        }

        void webClient_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            Uri requestUri = e.UserState as Uri;
            // Everything inside, including reading e.Result, runs on the UI thread, so subscribers
            // may touch UI objects directly.
            UIThread.Dispatcher.BeginInvoke(() =>
                {
                    try
                    {
                        // e.Result throws when the download failed or was cancelled, and the catch
                        // below turns that into RetrieveFailed.
                        Stream stream = e.Result;
                        BitmapImage image = new BitmapImage();
                        image.BeginInit(); image.CacheOption = BitmapCacheOption.OnLoad; image.StreamSource = stream; image.EndInit();

                        // With no subscriber the decoded image is simply dropped.
                        if (RetrieveComplete != null)
                            RetrieveComplete(this, new RetrieveCompleteEventArgs { Uri = requestUri, Image = image });
                    }
                    catch (Exception ex)
                    {
                        if (RetrieveFailed != null)
                            RetrieveFailed(this, new RetrieveFailedEventArgs { Uri = requestUri, Exception = ex });
                    }
                });
        }

        public event RetrieveCompleteEventHandler RetrieveComplete;
        public event RetrieveFailedEventHandler RetrieveFailed;
        #endregion
    }

    public class RetrieveCompleteEventArgs : EventArgs
    {
        public Uri Uri { get; set; }
        public BitmapImage Image { get; set; }
    }

    public class RetrieveFailedEventArgs : EventArgs
    {
        public Uri Uri { get; set; }
        public Exception Exception { get; set; }
    }
}
