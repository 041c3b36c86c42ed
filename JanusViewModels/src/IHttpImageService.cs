/*
 * Contract for fetching an image by URI, with the outcome reported through either a completion
 * event or a failure event.
 */
using System;

namespace JanusViewModels
{
    public interface IHttpImageService
    {
        void RetrieveImage(Uri uri);

        event RetrieveCompleteEventHandler RetrieveComplete;

        event RetrieveFailedEventHandler RetrieveFailed;
    }

    public delegate void RetrieveCompleteEventHandler(object sender, RetrieveCompleteEventArgs e);
    public delegate void RetrieveFailedEventHandler(object sender, RetrieveFailedEventArgs e);
}
