/*
 * Runs a small HTTP server on the loopback address that either switches a logman trace session on
 * or off or relays a request to another server and returns its reply. The constructor starts the
 * shared static listener and a thread running ClientListener, which hands each incoming context to
 * the thread pool for ProcessRequest. ProcessRequest first lets CheckForLogman claim URLs asking
 * to start or stop tracing. Otherwise it rebuilds a target URL from the raw path, fetches that
 * server's /api/server resource through GetRequest and writes the body back with SetResponse. Stop
 * shuts the listener, which ends the accept loop.
 */
namespace HmsModule
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Reflection;
    using System.Text;
    using System.Threading;

    using log4net;

    /// <summary>
    /// Class for the Web Server
    /// </summary>
    public class WebServer 
    {
        /// <summary>
        /// log4net logger
        /// </summary>
        private ILog Logger;

        /// <summary>
        /// Listener Object
        /// </summary>
        public static HttpListener listener = new HttpListener();

        /// <summary>
        /// The start up path
        /// </summary>
        public static string startUpPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

        /// <summary>
        /// Initializes a new instance of the <see cref="WebServer"/> class. 
        /// </summary>
        /// <param name="logger">
        /// logger for log4net logger
        /// </param>
        public WebServer(ILog logger)
        {
            this.Logger = logger;

            // If adding the prefix or starting the listener fails, the error is only logged and no
            // accept thread is started.
            try
            {
                // Only this machine's programs (the RMS test of the WinConfig service) reach it.
                listener.Prefixes.Add("http://127.0.0.1:" + HealthMonitoringService.Properties.Settings.Default.HttpPort + "/");
                listener.Start();
                // GetContext blocks, so the accept loop runs on its own thread to keep the
                // constructor from blocking its caller.
                Thread listenThread = new Thread(this.ClientListener);
                listenThread.Start();
            }
            catch (Exception ex)
            {
                logger.Error("Webserver creation error", ex);
            }
        }

        /// <summary>
        /// The client listener.
        /// </summary>
        public void ClientListener()
        {
            // The loop ends when Stop closes the listener.
            while (listener.IsListening)
            {
                // Any exception is swallowed so the loop can recheck IsListening, including the
                // one GetContext throws when the listener is stopped.
                try
                {
                    // Getting called to often Sleep has been added
                    HttpListenerContext basicContext = listener.GetContext();
                    // Each request is handled on a pool thread so a slow upstream call does not
                    // hold up accepting the next one.
                    ThreadPool.QueueUserWorkItem(this.ProcessRequest, basicContext);
                    Thread.Sleep(0);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The get request.
        /// </summary>
        /// <param name="serverUrl">
        /// The server url.
        /// </param>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <returns>
        /// The <see cref="HttpWebRequest"/>.
        /// </returns>
        private HttpWebRequest GetRequest(string serverUrl, string password)
        {
            var url = serverUrl + "/api/server";

            var rv = (HttpWebRequest)WebRequest.Create(url);
            rv.Method = "GET";
            // The query string text from the incoming request is used unchanged as the password
            // for the fixed user name client.
            rv.Credentials = new NetworkCredential("client", password);
            rv.ContentType = "application/xml";
            rv.Accept = "application/xml";

            return rv;
        }

        /// <summary>
        /// The process request.
        /// </summary>
        /// <param name="listenerContext">
        /// The listener context.
        /// </param>
        public void ProcessRequest(object listenerContext)
        {
            try
            {
                var context = (HttpListenerContext)listenerContext;

                string req = context.Request.RawUrl;

                // The logman check gets a lowercased copy, while forwarding below keeps the URL's
                // original case. Any URL containing logmanon or logmanoff is answered locally and
                // never forwarded.
                if (CheckForLogman(context, req.ToLower()))
                {
                    return;
                }

                if (!string.IsNullOrEmpty(req))
                {
                    req = req.Remove(0, 1);
                    req = "http://" + req;

                    string reqPw = string.Empty;
                    int queryStringStart = req.IndexOf('?');
                    string response = string.Empty;

                    // Without a query string the password stays empty and the whole path is used
                    // as the server URL.
                    if (queryStringStart > -1)
                    {
                        reqPw = req.Substring(queryStringStart + 1);
                        req = req.Remove(queryStringStart);
                    }

                    // Upstream failures are logged and response stays empty, so the caller still
                    // gets a reply, with an empty body.
                    try
                    {
                        HttpWebRequest webReq = this.GetRequest(req, reqPw);

                        HttpWebResponse webResp = (HttpWebResponse)webReq.GetResponse();
                        try
                        {
                            Stream respSream = webResp.GetResponseStream();
                            if (respSream != null)
                            {
                                response = new StreamReader(respSream).ReadToEnd();
                            }
                        }
                        finally
                        {
                            // Closing in finally releases the connection even if reading the body
                            // throws.
                            webResp.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        this.Logger.Error("Web Server Error: " + ex);
                    }

                   SetResponse(response, context);
                }
            }
            catch (Exception ex)
            {
                this.Logger.Error("WebServer Error: " + ex);
            }
        }


        private static bool CheckForLogman(HttpListenerContext context, string req)
        {
            if (req.Contains("logmanon"))
            {
                // Any occurrence of vt anywhere in the lowercased URL selects the VT session;
                // otherwise RM is used.
                var logmanResult = LogManOn(req.Contains("vt"));
                // Blank logman output is replaced with On, so the reply always says which state
                // was requested.
                if (logmanResult.Trim() == string.Empty)
                {
                    logmanResult = "On";
                }
                SetResponse("Logman: " + logmanResult, context);
                return true;
            }

            if (req.Contains("logmanoff"))
            {
                var logmanResult = LogManOff(req.Contains("vt"));
                if (logmanResult.Trim() == string.Empty)
                {
                    logmanResult = "Off";
                }
                SetResponse("Logman: " + logmanResult, context);
                return true;
            }

            return false;
        }

        private static void SetResponse(string responseStreamData, HttpListenerContext context)
        {
            // The status is always 200, so a failure shows only as an empty body or as logman's
            // own text.
            context.Response.StatusCode = 200;
            var data = Encoding.UTF8.GetBytes(responseStreamData);
            // The length is the UTF-8 byte count, not the character count, so non-ASCII text is
            // framed correctly.
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            // Close sends the response and ends the exchange, so nothing can be written after it.
            context.Response.Close();
        }

        private static string LogManOn(bool isVt)
        {
            // Builds, for example, the command logman start RM or logman start VT.
            return RunProcess("logman", "start " + UseVt(isVt));
        }

        private static string LogManOff(bool isVt)
        {
            return RunProcess("logman", "stop " + UseVt(isVt));
        }

        private static string UseVt(bool isVt)
        {
            string rmOrVt = "RM";
            if (isVt)
            {
                rmOrVt = "VT";
            }
            return rmOrVt;
        }

        private static string RunProcess(string processPath, string args)
        {
            string output = "";
            var data = "";

            // All three standard streams are redirected and no shell is used, so the output can be
            // captured without opening a window.
            Process runProcess = new Process
                                              {
                                                  StartInfo =
                                                      {
                                                          FileName = processPath,
                                                          UseShellExecute = false,
                                                          CreateNoWindow = true,
                                                          RedirectStandardError = true,
                                                          RedirectStandardInput = true,
                                                          RedirectStandardOutput = true,
                                                          Arguments = args
                                                      }
                                              };

            // Lines from standard output and standard error are appended into one string as they
            // arrive on the event threads.
            runProcess.OutputDataReceived += (s, e) => { data += e.Data; };
            runProcess.ErrorDataReceived += (s, e) => { data += e.Data; };

            runProcess.Start();
            runProcess.BeginOutputReadLine();
            runProcess.BeginErrorReadLine();

            output += data + Environment.NewLine;

            runProcess.WaitForExit(1);
            return output;
        }

        /// <summary>
        /// The stop.
        /// </summary>
        public void Stop()
        {
            // Stopping makes IsListening false so ClientListener exits. Close then frees the
            // listener, which is static and shared by every instance.
            listener.Stop();
            listener.Close();
        }
    }
}
