/*
 * Fetches the whole body of a URI as a byte array through a WebClient.
 */
using System;
using System.Net;
using CALLABEX.IS.Janus;

namespace ConfigModuleUtilsLibrary
{
    public interface IHttpService
    {
        byte[] RetrieveUri(Uri uri);
    }

    /// <summary>
    /// HTTP GET; a failed request throws.
    /// </summary>
    [RegisteredService(typeof(IHttpService))]
    public class HttpService : IHttpService
    {
        public byte[] RetrieveUri(Uri uri)
        {
            // The using block disposes the client once the download returns or throws.
            using (WebClient client = new WebClient())
            {
                return client.DownloadData(uri);
            }
        }
    }
}
