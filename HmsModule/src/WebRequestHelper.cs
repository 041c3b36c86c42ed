/*
 * Fetches a URL synchronously and returns the whole response body as a string, or an empty string
 * when the request fails. The URL is path-encoded first, and an invalid URL throws from
 * WebRequest.Create, which sits outside the try. On failure, the given error text followed by the
 * URL is logged when a logger is supplied.
 */
using System;
using System.IO;
using System.Net;
using System.Web;
using log4net;

namespace HmsModule
{
    public static class WebRequestHelper
    {
        public static string GetUrl(string url, string error, ILog logger = null, int timeoutSec = 0)
        {
            WebRequest request = WebRequest.Create(HttpUtility.UrlPathEncode(url));
            WebResponse rv = null;

            try
            {
                if (timeoutSec > 0)
                {
                    // Converts seconds to the milliseconds Timeout expects, so 5 becomes 5000;
                    // zero or negative keeps the default.
                    request.Timeout = timeoutSec * 1000;
                }

                rv = request.GetResponse();
            }
            catch (Exception)
            {
                if (logger != null)
                {
                    logger.Error(error + " " + url);
                }

                if (rv != null)
                {
                    rv.Close();
                }
                return string.Empty;
            }

            Stream data = rv.GetResponseStream();
            if (data != null)
            {
                string respData = new StreamReader(data).ReadToEnd();
                rv.Close();

                return respData;
            }

            return string.Empty;
        }
    }
}
