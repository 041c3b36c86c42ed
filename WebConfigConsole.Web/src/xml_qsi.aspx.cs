/*
 * Page that handles a request made through query-string parameters. It requires user and pass,
 * picks one action from the verb parameters, and HTML-decodes that verb's value into an XML query.
 * It then checks SHA-1 hashes of the credentials against the configured password file and forwards
 * the query to WinConfigClient. The service's text is written to the response as is, and every
 * error is written as plain text starting with "ERROR: ".
 */
namespace WebConfigConsole.Web
{
    using System;
    using CredentialManager;
    using WebConfigConsole.Web.WinConfigService;

    public class QSI : System.Web.UI.Page
    {
        private const string PARAM_USER = "user";
        private const string PARAM_PASS = "pass";
        
        private const string PARAM_ACTION_GETMODULES = "getinstalledmodules";
        private const string PARAM_ACTION_GETCONFIG = "getconfig";
        private const string PARAM_ACTION_SETCONFIG = "setconfig";
        private const string PARAM_ACTION_EXECUTE = "execute";

        private const string ERROR_RESULT = "ERROR: ";

        /// <summary>
        /// None means no verb parameter was found.
        /// </summary>
        private enum XmlDialogAction
        {
            None,
            GetModules,
            GetConfig,
            SetConfig,
            Execute
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            string sUserSHA1;
            string sPassSHA1;
            XmlDialogAction operationType = XmlDialogAction.None;
            string query = string.Empty;

            if (Request.QueryString[PARAM_USER] == null)
            {
                writeErrorResponse("Must specify user parameter");
                return;
            }

            if (Request.QueryString[PARAM_PASS] == null)
            {
                writeErrorResponse("Must specify pass parameter");
                return;
            }

            // Credentials are compared only as hashes, so the plain text is not passed on to
            // Credentials.
            sUserSHA1 = CredentialManager.Extensions.SHA1Hash(Request.QueryString[PARAM_USER]);
            sPassSHA1 = CredentialManager.Extensions.SHA1Hash(Request.QueryString[PARAM_PASS]);

            // Verbs are checked in this fixed order, and only the first one present is used. For
            // example, ?getconfig=x&setconfig=y runs GetConfig.
            if (Request.QueryString[PARAM_ACTION_GETMODULES] != null)
            {
                operationType = XmlDialogAction.GetModules;
                // getinstalledmodules still needs a nonempty value to pass the empty check below,
                // even though GetModules never uses the query.
                query = readXMLRequestParam(PARAM_ACTION_GETMODULES);
            }
            else if (Request.QueryString[PARAM_ACTION_GETCONFIG] != null)
            {
                operationType = XmlDialogAction.GetConfig;
                query = readXMLRequestParam(PARAM_ACTION_GETCONFIG);
            }
            else if (Request.QueryString[PARAM_ACTION_SETCONFIG] != null)
            {
                operationType = XmlDialogAction.SetConfig;
                query = readXMLRequestParam(PARAM_ACTION_SETCONFIG);
            }
            else if (Request.QueryString[PARAM_ACTION_EXECUTE] != null)
            {
                operationType = XmlDialogAction.Execute;
                query = readXMLRequestParam(PARAM_ACTION_EXECUTE);
            }

            if (operationType == XmlDialogAction.None)
            {
                writeErrorResponse("Must specify verb parameter (getinstalledmodules, getconfig, setconfig, execute)");
                return;
            }

            // A verb given with no value, such as getconfig=, decodes to an empty string and is
            // rejected here.
            if (query == string.Empty)
            {
                writeErrorResponse("XML query can not be empty");
                return;
            }

            // This runs after request validation, so problems with the parameters are reported
            // before configuration problems.
            if (System.Configuration.ConfigurationManager.AppSettings["passwordFile"] == null)
            {
                writeErrorResponse("System Error. Password file not configured");
                return;
            }

            Credentials passwords = new Credentials(System.Configuration.ConfigurationManager.AppSettings["passwordFile"]);

            if (!passwords.Login(sUserSHA1, sPassSHA1))
            {
                writeErrorResponse("Login failed");
                return;
            }

            // The parameterless constructor builds the client from the endpoint in the
            // application's configuration.
            WinConfigClient client = new WinConfigClient();

            try
            {
                switch (operationType)
                {
                    case XmlDialogAction.GetModules:
                        // Module names are joined with commas; two modules A and B give "A,B".
                        Response.Write(string.Join(",", client.GetInstalledModules()));
                        break;

                    case XmlDialogAction.GetConfig:
                        Response.Write(client.XmlDirectGetConfig(query));
                        break;
                    case XmlDialogAction.SetConfig:
                        Response.Write(client.XmlDirectSetConfig(query));
                        break;
                    case XmlDialogAction.Execute:
                        Response.Write(client.XmlDirectExecute(query));
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // The service's exception message is sent to the caller after the "ERROR: "
                // prefix.
                writeErrorResponse(ex.Message);
            }
            finally
            {
                // Closing in finally releases the channel whether the call succeeded or not.
                client.Close();
            }
        }

        /// <summary>
        /// The HTTP status is not changed, so callers can detect failure only by the "ERROR: "
        /// prefix.
        /// </summary>
        private void writeErrorResponse(string sErrorText)
        {
            Response.Write(ERROR_RESULT + sErrorText);
        }

        private string readXMLRequestParam(string sParam)
        {
            // ASP.NET has already URL-decoded the value. HtmlDecode then turns entities back into
            // markup, so "&lt;a/&gt;" becomes "<a/>".
            return System.Web.HttpUtility.HtmlDecode(Request.QueryString[sParam]);
        }
    }
}
