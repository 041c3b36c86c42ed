/*
 * Exposes an ASMX SOAP service for a web configuration console and relays most of its calls to a
 * separate WinConfig WCF service. Each relaying method opens its own WinConfigClient, converts the
 * web-side request types into the WinConfig proxy types, makes one call, converts the reply back,
 * and closes the client in a finally block. Login and credential changes are checked locally
 * against the credentials store at AppSettings.PasswordFile. GetMenu reads the menu from
 * AppSettings.MenuFile, and Log writes straight to ServerLog. The class holds no state of its own
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.ServiceModel;
using System.Web;
using System.Web.Services;
using System.Xml.Serialization;
using ConfigModuleUtilsLibrary;
using ConfigModuleUtilsLibrary.Config;
using ConfigModuleUtilsLibrary.Logging;
using WebConfigConsole.Web.WinConfigService;

using CredentialManager;

namespace WebConfigConsole.Web
{
    [WebService(Namespace = "http://signage-config.example/signage/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class WebConfigService : System.Web.Services.WebService
    {
        [WebMethod]
        public bool Login(string user, string userMd5, string passwordMd5)
        {
            // If the password file is missing, every login fails. This check happens before any
            // Credentials object is built, so a missing store never reaches TryLogin.
            if (!File.Exists(AppSettings.PasswordFile))
            {
                return false;
            }
            else
            {
                return TryLogin(userMd5,passwordMd5);
            }
        }

        [WebMethod]
        public bool Logout(string user, string userMd5)
        {
            return true;
        }

        [WebMethod]
        public bool ChangeLoginDetails(string user, string userOldMd5, string passwordOldMd5, string userNewMd5, string passwordNewMd5)
        {
            // Builds a fresh Credentials over the same password file that Login uses. The outcome
            // comes from ChangeCredentials, which is given the old and new user and password
            // hashes as they arrived.
            Credentials credentials = new Credentials(AppSettings.PasswordFile);
            return credentials.ChangeCredentials(userOldMd5, passwordOldMd5, userNewMd5, passwordNewMd5);
        }

        /// <summary>
        /// Copies one WinConfig proxy result field by field into the web-side RemoteExecuteResult.
        /// DataStreamWin becomes DataStreamWeb, so the payload is passed on under the web type's
        /// property name.
        /// </summary>
        private RemoteExecuteResult GetWebResult(WinConfigService.RemoteExecuteResult winConfigResponse)
        {
            var webResult = new RemoteExecuteResult()
            {
                ModuleName = winConfigResponse.ModuleName,
                MethodName = winConfigResponse.MethodName,
                Tag = winConfigResponse.Tag,
                Result = winConfigResponse.Result,
                DataStreamWeb = winConfigResponse.DataStreamWin,
            };
            
            return webResult;
        }

        [WebMethod]
        public RemoteExecuteResult ExecuteUpload(string user, string moduleName, string methodName, object param, string tag)
        {
            // A new proxy is created for each call, and the finally block closes it whether the
            // call succeeds or fails.
            WinConfigClient client = new WinConfigClient();

            try
            {
                var winConfigResponse = client.ExecuteUpload(moduleName, methodName, param, tag);
                var webResult = GetWebResult(winConfigResponse);
                return webResult; 
            }
            catch (Exception)
            {
                // Any exception from the relay or the conversion is swallowed here. Callers must
                // therefore treat a null result as failure.
                return null;
            }
            finally
            {
                client.Close();
            }
        }


        [WebMethod]
        public RemoteExecuteResult Execute(string user, string moduleName, string methodName, string param, string tag)
        {
            WinConfigClient client = new WinConfigClient();

            try
            {
                // A combined "Module:Method" string can arrive in both arguments. For example,
                // "PowerConfig:Restart" passed as both is split into moduleName "PowerConfig" and
                // methodName "Restart". With "a:b:c", only "a" and "b" are kept. If the values
                // differ, or contain no colon, they are left as they are.
                if (moduleName == methodName)
                {
                    var methodParts = methodName.Split(':');
                    if (methodParts.Length > 1)
                    {
                        moduleName = methodParts[0];
                        methodName = methodParts[1];
                    }
                }
                // The reboot log line is written only for this exact module, method and param
                // combination, and only when WebConfig.UseRebootLogging is on. The request is
                // relayed either way.
                if (moduleName == "PowerConfig" && methodName == "Restart" && param == "Reboot")
                {
                    //this is 3 of 6
                    if(ConfigModuleUtilsLibrary.Config.WebConfig.UseRebootLogging)
                        ServerLog.Log("Reboot", "3 of 6 - Reboot Request", "WebConfigService");

                }

                return GetWebResult(client.Execute(moduleName, methodName, param, tag));
            }
            catch (Exception)
            {
                // As in ExecuteUpload, any failure becomes a null result, and the client is still
                // closed.
                return null;
            }
            finally
            {
                client.Close();
            }
        }


        [WebMethod]
        public List<WebServiceConfigModuleParameters> GetConfig(string user, List<ConfigModuleRequestParameters> request)
        {
            // The conversion runs before the client is created and outside the try block. An
            // exception it raises, such as from a null request list, therefore reaches the caller
            // instead of becoming null.
            var winConfigRequest = BuildWinConfigRequest(request);
            WinConfigClient client = new WinConfigClient();
            
            try
            {
                var winConfigResponse = client.GetConfig(winConfigRequest.ToArray());
                var webResult = BuildWebConfigResponse(winConfigResponse);
                
                return webResult;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                client.Close();    
            }
        }


        [WebMethod]
        public List<MenuEntry> GetMenu(string user)
        {
            // The menu is read from the file on every call through a new FileSystem wrapper, and
            // nothing is cached.
            WebMenu menu = new WebMenu(new FileSystem(), AppSettings.MenuFile);
            return menu.LoadMenu();
        }

        [WebMethod]
        public List<WebServiceConfigModuleParameters> SetConfig(string user, List<WebServiceConfigModuleParameters> request)
        {
            // Uses the BuildWinConfigRequest overload that takes name/value parameters and
            // produces dictionaries. GetConfig uses the one that takes plain parameter lists.
            var winConfigRequest = BuildWinConfigRequest(request);
            WinConfigClient client = new WinConfigClient();

            try
            {
                // This method has no catch, so an exception from the relay or the conversion
                // propagates to the SOAP caller after the client is closed.
                var winConfigResponse = client.SetConfig(winConfigRequest.ToArray());
                var webResult = BuildWebConfigResponse(winConfigResponse);

                return webResult;
            }
            finally
            {
                client.Close();
            }
        }

        [WebMethod]
        public void Log(string type, string action, string source)
        {
            ServerLog.Log(type, action, source);
        }

        [WebMethod]
        public bool TestWebConnection()
        {
            return true;
        }

        [WebMethod]
        public bool TestWinConnection()
        {
            // Returns false on any exception, for instance when the WinConfig endpoint cannot be
            // reached. The web and WinConfig tests can therefore be told apart.
            WinConfigClient client = new WinConfigClient();
            try
            {
                return client.TestConnection();
            }
            catch
            {
                return false;
            }
            finally
            {
                client.Close();
            }
        }

        /// <summary>
        /// Turns each WinConfig module result's dictionary into a list of name/value entries, in
        /// the dictionary's enumeration order. A null ParamValues on a response would throw in the
        /// inner loop.
        /// </summary>
        private static List<WebServiceConfigModuleParameters> BuildWebConfigResponse(IEnumerable<WinConfigService.ConfigModuleParameters> winConfigResponse)
        {
            List<WebServiceConfigModuleParameters> webResult = new List<WebServiceConfigModuleParameters>();

            foreach (var resp in winConfigResponse)
            {
                var message = new WebServiceConfigModuleParameters()
                {
                    ModuleName = resp.ModuleName,
                    Tag = resp.Tag,
                    ParamValues = new List<WebServiceConfigModuleParamValue>()
                };

                foreach (var pair in resp.ParamValues)
                {
                    message.ParamValues.Add(new WebServiceConfigModuleParamValue
                    {
                        Name = pair.Key,
                        Value = pair.Value
                    });
                }

                webResult.Add(message);
            }

            return webResult;
        }

        /// <summary>
        /// Copies the request list element by element into a string array for the proxy type. When
        /// Params is null, message.Params is left unassigned rather than set to an empty array.
        /// </summary>
        private static List<WinConfigService.ConfigModuleRequestParameters> BuildWinConfigRequest(IEnumerable<ConfigModuleRequestParameters> request)
        {
            List<WinConfigService.ConfigModuleRequestParameters> winConfigRequest = new List<WinConfigService.ConfigModuleRequestParameters>();

            foreach (var entry in request)
            {
                WinConfigService.ConfigModuleRequestParameters message = new WinConfigService.ConfigModuleRequestParameters
                {
                    ModuleName = entry.ModuleName,
                    Tag = entry.Tag,
                };

                if (entry.Params != null)
                {
                    message.Params = new string[entry.Params.Count];
                    for (int i = 0; i < entry.Params.Count; i++ )
                    {
                        message.Params[i] = entry.Params[i];
                    }
                }

                winConfigRequest.Add(message);
            }

            return winConfigRequest;
        }

        /// <summary>
        /// Builds the dictionary form that SetConfig sends. Dictionary.Add throws ArgumentException
        /// on a repeated parameter name within one module entry, so duplicate names make the whole
        /// call fail.
        /// </summary>
        private static List<WinConfigService.ConfigModuleParameters> BuildWinConfigRequest(IEnumerable<WebServiceConfigModuleParameters> request)
        {
            List<WinConfigService.ConfigModuleParameters> winConfigRequest = new List<WinConfigService.ConfigModuleParameters>();

            foreach (var entry in request)
            {
                WinConfigService.ConfigModuleParameters message = new WinConfigService.ConfigModuleParameters
                {
                    ModuleName = entry.ModuleName,
                    Tag = entry.Tag,
                    ParamValues = new Dictionary<string, string>()
                };

                foreach (var param in entry.ParamValues)
                {
                    message.ParamValues.Add(param.Name, param.Value);
                }

                winConfigRequest.Add(message);
            }

            return winConfigRequest;
        }

        /// <summary>
        /// Shared by Login once it has confirmed that the password file exists. It checks the given
        /// hashes against that store through a fresh Credentials instance.
        /// </summary>
        private static bool TryLogin(string userMd5, string passwordMd5)
        {
            Credentials credentials = new Credentials(AppSettings.PasswordFile);
            return credentials.Login(userMd5, passwordMd5);
        }
    }
}
