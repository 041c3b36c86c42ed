/*
 * Wraps a generated SOAP proxy for a web configuration service and re-raises its completion events
 * as this class's own events. Each public method builds a fresh proxy through getClient, attaches
 * an anonymous handler that forwards the proxy's completion event to the matching public event,
 * and then starts the asynchronous call. Exceptions thrown while setting up or starting a call are
 * caught and written to the console, so callers learn of outcomes only through the events. The
 * endpoint is derived once from the address the application was loaded from, and GetConfigAsync
 * and SetConfigAsync convert between client-side and service types through WebServiceTranslator.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ServiceModel;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer
{
    /// <summary>
    /// Implementation of service consumer for web configuration service - transports data between client and service backend WebConfigService
    /// </summary>
    public class WebConfigServiceConsumer : IWebConfigServiceConsumer
    {
        /// <summary>
        /// Forwarded events pass the proxy as sender and the proxy's own event args unchanged, so
        /// service failures reach handlers through e.Error.
        /// </summary>
        public event EventHandler<wsWebConfigService.ChangeLoginDetailsCompletedEventArgs> ChangeLoginDetailsCompleted;
        public event EventHandler<wsWebConfigService.ExecuteCompletedEventArgs> ExecuteCompleted;
        public event EventHandler<wsWebConfigService.ExecuteUploadCompletedEventArgs> ExecuteUploadCompleted;
        /// <summary>
        /// Unlike the other events, this one carries client-side args built from the translated
        /// result, and its sender is this consumer.
        /// </summary>
        public event EventHandler<GetConfigCompletedClientSideEventArgs> GetConfigCompleted;
        public event EventHandler<wsWebConfigService.GetMenuCompletedEventArgs> GetMenuCompleted;
        public event EventHandler<wsWebConfigService.LoginCompletedEventArgs> LoginCompleted;
        public event EventHandler<wsWebConfigService.LogoutCompletedEventArgs> LogoutCompleted;

        public event EventHandler<wsWebConfigService.SetConfigCompletedEventArgs> SetConfigCompleted;
        public event EventHandler<wsWebConfigService.TestWebConnectionCompletedEventArgs> TestWebConnectionCompleted;
        /// <summary>
        /// Reuses the web-connection args type because the proxy's TestWinConnectionCompleted
        /// handler takes that type.
        /// </summary>
        public event EventHandler<wsWebConfigService.TestWebConnectionCompletedEventArgs> TestWinConnectionCompleted;
        /// <summary>
        /// Carries plain AsyncCompletedEventArgs because the log call returns no result.
        /// </summary>
        public event EventHandler<AsyncCompletedEventArgs> LogCompleted;
        
        /// <summary>
        /// Computed once, on first use of the type, from the address the application was loaded
        /// from; the host must have set SilverlightHost.Current.Source by then.
        /// </summary>
        private static readonly bool UseHttps = string.Equals(System.Windows.Interop.SilverlightHost.Current.Source.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The scheme follows UseHttps, and the host and port come from the host's source address;
        /// Uri.Port yields the scheme's default port when none is written, so the URL always has an
        /// explicit port. The fixed path means the service is expected on the same host and port
        /// that served the application.
        /// </summary>
        private static readonly string WebServiceUrl = string.Format("{0}://{1}:{2}/WebConfigService.asmx", UseHttps ? "https" : "http", System.Windows.Interop.SilverlightHost.Current.Source.Host, System.Windows.Interop.SilverlightHost.Current.Source.Port);

        public void ChangeLoginDetails(string user, string userOldMd5, string passwordOldMd5, string userNewMd5, string passwordNewMd5)
        {
            try
            {
                // A new proxy per call means the handler below is attached to this proxy only, so
                // handlers never pile up across repeated calls.
                var svr = getClient();
                svr.ChangeLoginDetailsCompleted +=
                    delegate(object sender, wsWebConfigService.ChangeLoginDetailsCompletedEventArgs e)
                        {
                            // The null check runs when the reply arrives, so a completion with no
                            // subscriber at that moment is dropped.
                            if (ChangeLoginDetailsCompleted != null) ChangeLoginDetailsCompleted(sender, e);
                        };

                // Returns at once; the outcome arrives only through ChangeLoginDetailsCompleted.
                svr.ChangeLoginDetailsAsync(user, userOldMd5, passwordOldMd5, userNewMd5, passwordNewMd5);
            }
            catch (Exception exx)
            {
                // Only failures in building the proxy or starting the call land here; nothing is
                // raised to subscribers in that case.
                Console.WriteLine("Error during ChangeLogin :" + exx.Message);
            }
        }

        public void ExecuteAsync(string user, string moduleName, string methodName, string param, string tag)
        {
            try
            {
                var svr = getClient();
                svr.ExecuteCompleted +=
                    delegate(object sender, wsWebConfigService.ExecuteCompletedEventArgs e)
                        {
                            if (ExecuteCompleted != null) ExecuteCompleted(sender, e);
                        };

                // All five arguments go to the service unchanged; the tag is passed through as
                // given.
                svr.ExecuteAsync(user, moduleName, methodName, param, tag);
            }
            catch (Exception exx)
            {
                Console.WriteLine("Error during SetConfigAsync :" + exx.Message);
            }
        }

        /// <summary>
        /// Same pattern as ExecuteAsync, but the parameter is an object instead of a string.
        /// </summary>
        public void ExecuteUploadAsync(string user, string moduleName, string methodName, object param, string tag)
        {
            try
            {
                var svr = getClient();
                svr.ExecuteUploadCompleted +=
                    delegate(object sender, wsWebConfigService.ExecuteUploadCompletedEventArgs e)
                    {
                        if (ExecuteUploadCompleted != null) ExecuteUploadCompleted(sender, e);
                    };

                svr.ExecuteUploadAsync(user, moduleName, methodName, param, tag);
            }
            catch (Exception exx)
            {
                Console.WriteLine("Error during SetConfigAsync :" + exx.Message);
            }
        }

        public void GetConfigAsync(string user, ObservableCollection<wsWebConfigService.ConfigModuleRequestParameters> request)
        {
            try
            {
                var svr = getClient();
                // Unlike the other handlers, this one does not forward the proxy's args; it either
                // translates the result or reports the error with an empty collection.
                svr.GetConfigCompleted +=
                    delegate(object sender, wsWebConfigService.GetConfigCompletedEventArgs e)
                        {
                            // On a service error GetConfigCompleted is raised with an empty config
                            // and the error, and the proxy is closed.
                            if (e.Error == null)
                            {
                                if (GetConfigCompleted != null)
                                {
                                    // This try also encloses the subscribers' call, so an
                                    // exception from translation or from a handler is swallowed
                                    // and, if translation failed, no event is raised at all.
                                    try
                                    {
                                        // Converts the service's parameter types into client-side
                                        // ConfigModuleParameters before anyone sees them.
                                        var config = WebServiceTranslator.FromWebServiceConfigModuleParameters(e.Result);
                                        GetConfigCompleted(this, new GetConfigCompletedClientSideEventArgs(config, e.Error, e.Cancelled, e.UserState));
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                            else
                            {
                                // An empty collection instead of null lets handlers iterate the
                                // config without a null check even when e.Error is set.
                                if (GetConfigCompleted != null)
                                    GetConfigCompleted(this, new GetConfigCompletedClientSideEventArgs(new ObservableCollection<ConfigModuleParameters>(), e.Error, e.Cancelled, e.UserState));
                                // The proxy is closed here, on the error path.
                                svr.CloseAsync();
                            }
                        };

                // The request is sent in service types as given; only the reply is translated.
                svr.GetConfigAsync(user, request);
            }
            catch (Exception exx)
            {
                Console.WriteLine("Error during GetConfigAsync :" + exx.Message);
            }

        }

        public void GetMenu(string user)
        {
            try
            {
                var svr = getClient();
                svr.GetMenuCompleted +=
                    delegate(object sender, wsWebConfigService.GetMenuCompletedEventArgs e)
                        {
                            if (GetMenuCompleted != null) GetMenuCompleted(sender, e);
                        };

                svr.GetMenuAsync(user);
            }
            catch (Exception exx)
            {
                Console.WriteLine("Error during GetMenu :" + exx.Message);
            }
        }

        public void Log(String type, String action, String source)
        {
            try
            {
                var svr = getClient();
                svr.LogCompleted +=
                    delegate(object sender, AsyncCompletedEventArgs e)
                        {
                            if (LogCompleted != null) LogCompleted(sender, e);
                        };

                svr.LogAsync(type, action, source);
            }
            catch (Exception exx)
            {
                Console.WriteLine("Error during Log :" + exx.Message);
            }
        }

        public void Login(string user, string userMd5, string passwordMd5)
        {
            try
            {
                var svr = getClient();
                // Whether to attach is decided at call time: if nobody has subscribed yet, no
                // handler is attached, and subscribers added before the reply arrives will not
                // hear about this login.
                if (LoginCompleted != null)
                {
                    svr.LoginCompleted +=
                        delegate(object sender, wsWebConfigService.LoginCompletedEventArgs e)
                            {
                                // Checked again because subscribers may all have detached before
                                // the reply arrives.
                                if (LoginCompleted != null) LoginCompleted(sender, e);
                            };
                }

                svr.LoginAsync(user, userMd5, passwordMd5);
            }
            catch (Exception exx)
            {
                Console.WriteLine("Error during Login :" + exx.Message);
            }
        }

        public void Logout(string user, string userMd5)
        {
            try
            {
                var svr = getClient();
                // Same call-time subscription check as Login.
                if (LogoutCompleted != null)
                {
                    svr.LogoutCompleted +=
                        delegate(object sender, wsWebConfigService.LogoutCompletedEventArgs e)
                            {
                                if (LogoutCompleted != null) LogoutCompleted(sender, e);
                            };
                }

                svr.LogoutAsync(user, userMd5);
            }
            catch (Exception exx)
            {
                Console.WriteLine("Error during Login :" + exx.Message);
            }
        }

        public void SetConfigAsync(string user, ObservableCollection<ConfigModuleParameters> request)
        {
            try
            {
                var svr = getClient();
                // Same call-time subscription check as Login; without a subscriber the
                // configuration is still sent, but its completion is ignored.
                if (SetConfigCompleted != null)
                {
                    svr.SetConfigCompleted +=
                        delegate(object sender, wsWebConfigService.SetConfigCompletedEventArgs e)
                            {
                                if (SetConfigCompleted != null) SetConfigCompleted(sender, e);
                            };
                }

                // The client-side request is translated before the call starts, so an exception
                // from translation is caught below and nothing is sent.
                svr.SetConfigAsync(user, WebServiceTranslator.ToWebServiceConfigModuleParameters(request));
            }
            catch (Exception exx)
            {
                Console.WriteLine("Error during SetConfigAsync :" + exx.Message);
            }

        }

        public void TestWebConnection()
        {
            try
            {
                var svr = getClient();
                // Without a subscriber at call time the connection test still runs, but its result
                // is discarded.
                if (TestWebConnectionCompleted != null)
                {
                    svr.TestWebConnectionCompleted +=
                        delegate(object sender, wsWebConfigService.TestWebConnectionCompletedEventArgs e)
                            {
                                if (TestWebConnectionCompleted != null) TestWebConnectionCompleted(sender, e);
                            };
                }

                svr.TestWebConnectionAsync();
            }
            catch (Exception exx)
            {
                Console.WriteLine("Error during TestWebConnection :" + exx.Message);
            }
        }

        public void TestWinConnection()
        {
            try
            {
                var svr = getClient();
                // Same call-time subscription check as TestWebConnection, for the Windows
                // connection test.
                if (TestWinConnectionCompleted != null)
                {
                    svr.TestWinConnectionCompleted +=
                        delegate(object sender, wsWebConfigService.TestWebConnectionCompletedEventArgs e)
                            {
                                if (TestWinConnectionCompleted != null) TestWinConnectionCompleted(sender, e);
                            };
                }

                svr.TestWinConnectionAsync();
            }
            catch (Exception exx)
            {
                Console.WriteLine("Error during TestWinConnection :" + exx.Message);
            }
        }

        /// <summary>
        /// Builds a new proxy for each call, matching the binding's security to the scheme of
        /// WebServiceUrl.
        /// </summary>
        static WebConfigServiceSoapClient getClient()
        {
            // Transport security is chosen exactly when the URL is https, so the binding mode and
            // the endpoint scheme always agree.
            var binding = UseHttps ? new BasicHttpBinding(BasicHttpSecurityMode.Transport) : new BasicHttpBinding();

            var endPointAddress = new EndpointAddress(WebServiceUrl);
            // The returned proxy belongs to the calling method, which attaches its single handler
            // to it.
            return new WebConfigServiceSoapClient(binding, endPointAddress);
        }
    }
}
