/*
 * Talks to a player's SOAP web configuration service over HTTP, building a fresh client for each
 * call and then sending a login, execute or get-config request. Execute and get-config request
 * bodies come from the injected IWebConfigRequest, while login sends Base64 SHA-1 hashes of the
 * credentials. Failures become help-link strings: Login throws them, SendToPlayer returns them,
 * and GetClient stores one as the last error when the host does not answer a ping. GetValue lets
 * service exceptions reach its caller.
 */
namespace HmsModule.WebConfig
{
    using System;
    using System.Net.NetworkInformation;
    using System.ServiceModel;
    using System.Text;
    using log4net.Core;
    using HmsModule.WebConfigServiceReference;

    public interface IWebConfig
    {
        bool Login(string username, string password, string playerHostName);
        GetConfigResponse GetValue(string username, string password, string playerHostName);
        string SendToPlayer(string username, string password, string targetPlayerName, string paramValue);
        string GetLastError();
        WebConfigServiceSoapClient GetClient(string targetIP, string port);
    }

    public class WebConfig : IWebConfig
    {
        private const int port = 80;
        /// <summary>
        /// Source of the Execute and GetConfig request bodies; Login builds its own request
        /// instead.
        /// </summary>
        private readonly IWebConfigRequest webConfigRequest;
        private readonly ILogger logger;
        /// <summary>
        /// Returns the message set by the most recent GetClient call whose ping failed; it starts
        /// empty and a later successful call does not clear it.
        /// </summary>
        public string GetLastError()
        {
            return Lasterror;
        }
        private string Lasterror = string.Empty;

        public WebConfig(IWebConfigRequest webConfigRequest, ILogger logger)
        {
            this.webConfigRequest = webConfigRequest;
            this.logger = logger;
        }

        /// <summary>
        /// Empty or null username, password or host throws ArgumentNullException before any network
        /// traffic; otherwise the service's LoginResult is returned.
        /// </summary>
        public bool Login(string username, string password, string playerHostName)
        {
            GuardParams(username, password);
            GuardHostPlayerName(playerHostName);

            var webServiceClient = GetWebServiceClient(playerHostName);

            LoginResponse webServiceResponse = null;

            try
            {
                webServiceResponse = webServiceClient.Login(GetLoginRequest(username, password));
            }
            catch (Exception e)
            {
                // HandleLoginException always throws, so the return below never dereferences a
                // null response.
                HandleLoginException(e);
            }
 
            return webServiceResponse.Body.LoginResult;
        }

        /// <summary>
        /// An unreachable endpoint (EndpointNotFoundException) maps to NOT_ENABLED; every other
        /// exception, timeouts and SOAP faults included, maps to INVALID_USER, and the original
        /// exception is not attached.
        /// </summary>
        private static void HandleLoginException(Exception exception)
        {
            string loginStatus;
            if (exception is EndpointNotFoundException)
                loginStatus = "<link><text>NOT_ENABLED</text><url>helpfile/WebConfig_Troubleshooting.htm</url></link>";
            else loginStatus = "<link><text>INVALID_USER</text><url>helpfile/WebConfig_Troubleshooting.htm</url></link>";
            
            throw new Exception(loginStatus);
        }

        /// <summary>
        /// Wraps paramValue in an execute request for the target player and returns either the
        /// player's result text or a help-link error string, since exceptions from the service call
        /// are caught.
        /// </summary>
        public string SendToPlayer(string username, string password, string targetPlayerName, string paramValue)
        {
            var webServiceClient = GetWebServiceClient(targetPlayerName);
            var executeRequest = webConfigRequest.GetExecuteRequest(paramValue);
            return ExecuteResponse(targetPlayerName, webServiceClient, executeRequest);
        }

        /// <summary>
        /// Unlike Login and SendToPlayer, exceptions thrown by GetConfig propagate unchanged.
        /// </summary>
        public GetConfigResponse GetValue(string username, string password, string playerHostName)
        {
            var webServiceClient = GetWebServiceClient(playerHostName);
            var configRequest = ExecuteGetValueRequest(playerHostName);
            var webServiceResponse = webServiceClient.GetConfig(configRequest);
            return webServiceResponse;
        }
        /// <summary>
        /// Sends one ICMP echo with a 100 ms timeout, a nine-byte ASCII payload and don't-fragment
        /// set; true only on IPStatus.Success. Exceptions from Ping.Send, such as an unresolvable
        /// host, are not caught.
        /// </summary>
        public static bool IsAlive(string aIP)
        {
            bool pingable = false;
            var mPing = new Ping();
            var mPingOptions = new PingOptions();
            mPingOptions.DontFragment = true;

            var mBuffer = Encoding.ASCII.GetBytes("Ping Test");
            var mPingReply = mPing.Send(aIP, 100, mBuffer, mPingOptions);
            if (mPingReply != null && mPingReply.Status == IPStatus.Success)
            {
                pingable = true;
            }

            return pingable;
        }
        /// <summary>
        /// Pings the bare host before the port is appended, so the port plays no part in the
        /// reachability check; for example host "player1" with port "8080" yields a client for
        /// "player1:8080". A failed ping records the inactive-device message and returns null.
        /// </summary>
        public WebConfigServiceSoapClient GetClient(string targetPlayerName, string port)
        {
            if (IsAlive(targetPlayerName))
            {
                if (port != string.Empty)
                    targetPlayerName = targetPlayerName +":"+ port;
                 return (WebConfigServiceSoapClient)GetWebServiceClient(targetPlayerName);
            }
            Lasterror = "<link><text>Device is Inactive</text><url>helpfile/WebConfig_Troubleshooting.htm</url></link>";
            return null;
        }

        /// <summary>
        /// Turns every outcome into a string: exceptions through HandleExecuteException, a null
        /// ExecuteResult into an invalid-response message, otherwise the result text.
        /// </summary>
        private string ExecuteResponse(string targetPlayerName, WebConfigServiceSoap service, ExecuteRequest executeRequest)
        {
            ExecuteResponse webServiceResponse;
            try
            {
                webServiceResponse = service.Execute(executeRequest);
            }
            catch (Exception e)
            {
                return HandleExecuteException(e, targetPlayerName);
            }

            if (webServiceResponse.Body.ExecuteResult == null)
            {
                var playerResponse = "<link><text>Invalid Response Received</text><url>helpfile/WebConfig_Troubleshooting.htm</url></link>";
                return CreateRemotingErrorXmlString(targetPlayerName, playerResponse);

            }
            
            return webServiceResponse.Body.ExecuteResult.Result;
        }

        /// <summary>
        /// With xmlErrors left at true the message passes through CreateRemotingErrorXmlString,
        /// which returns it unchanged, so both branches yield the same string.
        /// </summary>
        private string HandleExecuteException(Exception e, string targetPlayerName, bool xmlErrors = true)
        {
            string playerResponse;
            if (e is EndpointNotFoundException)
                playerResponse = "<link><text>NOT_ENABLED</text><url>helpfile/WebConfig_Troubleshooting.htm</url></link>";
            else playerResponse = "<link><text>INVALID_USER</text><url>helpfile/WebConfig_Troubleshooting.htm</url></link>";

            if (!xmlErrors)
                return playerResponse;

            return CreateRemotingErrorXmlString(targetPlayerName, playerResponse);
        }

        /// <summary>
        /// Returns errorMessage as given; playerName does not affect the result.
        /// </summary>
        private static string CreateRemotingErrorXmlString(string playerName, string errorMessage)
        {
           return errorMessage;
        }

        /// <summary>
        /// Any failure is rethrown as a plain Exception carrying only the original message, so the
        /// original type and stack trace are lost.
        /// </summary>
        private GetConfigRequest ExecuteGetValueRequest(string playerHostName)
        {
            try
            {
                return webConfigRequest.GetConfigRequest();
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }       
        }

        /// <summary>
        /// The user field is sent empty, and the fields named userMd5 and passwordMd5 carry the
        /// Base64 SHA-1 output of SHA1Hash.
        /// </summary>
        private static LoginRequest GetLoginRequest(string username, string password)
        {
            return new LoginRequest
            {
                Body = new LoginRequestBody
                {
                    user = "",
                    userMd5 = SHA1Hash(username),
                    passwordMd5 = SHA1Hash(password)
                }
            };
        }

        /// <summary>
        /// Builds a new client on every call over a basic HTTP binding whose reader quotas and
        /// buffer and message sizes are all int.MaxValue, so large replies are not rejected by the
        /// binding's default limits.
        /// </summary>
        private static WebConfigServiceSoap GetWebServiceClient(string playerHostName)
        {
            string uriString = GetUriString(playerHostName);
            var endpointAddress = new EndpointAddress(uriString);

            var basicHttpBinding = new BasicHttpBinding
            {
                ReaderQuotas =
                {
                    MaxStringContentLength = int.MaxValue,
                    MaxArrayLength = int.MaxValue,
                    MaxDepth = int.MaxValue,
                    MaxNameTableCharCount = int.MaxValue,
                    MaxBytesPerRead = int.MaxValue
                }
            };

            var basicHttpBinding1 = basicHttpBinding;
            basicHttpBinding1.MaxBufferSize = int.MaxValue;
            basicHttpBinding1.MaxBufferPoolSize = int.MaxValue;
            basicHttpBinding1.MaxReceivedMessageSize = int.MaxValue;
            return new WebConfigServiceSoapClient(basicHttpBinding1, endpointAddress);
        }

        /// <summary>
        /// The host string is inserted as is with no escaping, so a "host:port" value from
        /// GetClient selects the port.
        /// </summary>
        private static string GetUriString(string playerHostName)
        {
            return string.Format("http://{0}/WebConfigService.asmx", playerHostName);
        }

        /// <summary>
        /// Hashes the UTF-8 bytes and Base64-encodes the 20-byte digest, giving a 28-character
        /// string; a null input throws from GetBytes.
        /// </summary>
        public static string SHA1Hash(string sValue)
        {
            var crypt = new System.Security.Cryptography.SHA1Managed();
            var hash = crypt.ComputeHash(Encoding.UTF8.GetBytes(sValue));
            return Convert.ToBase64String(hash);
        }
        /// <summary>
        /// Empty strings are rejected as well as null, and each throw names the offending
        /// parameter.
        /// </summary>
        private static void GuardParams(string username, string password)
        {
            if (string.IsNullOrEmpty(username))
            {
                throw new ArgumentNullException("Username");
            }

            if (string.IsNullOrEmpty(password))
            {
                throw new ArgumentNullException("Password");
            }
        }

        private static void GuardHostPlayerName(string sourcePlayerHostName)
        {
            if (string.IsNullOrEmpty(sourcePlayerHostName))
            {
                throw new ArgumentNullException("sourcePlayerHostName");
            }
        }

    }
}
