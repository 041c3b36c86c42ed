/*
 * Exposes module configuration over WCF. IWinConfig is the contract, and WinConfig answers each
 * call with a fresh ModuleManager, so no state carries from one call to the next. GetConfig and
 * SetConfig send every requested module through DoModuleFunction. That method looks the module up,
 * fills a ConfigModuleParameters through GetModuleProperty or SetModuleProperty, and appends it to
 * the reply list. Execute and ExecuteUpload prepare a RemoteExecuteResult through
 * GetRemoteExecuteResult, then run one named method on the module. The XmlDirect calls pass the
 * raw XML request straight to ModuleManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using CALLABEX.IS.Janus.ConfigModuleManager;
using System.Security;
using ConfigModuleUtilsLibrary.Config;
using ConfigModuleUtilsLibrary.Logging;


namespace CALLABEX.IS.Janus.WinConfigService
{
    #region interface
    /// <summary>
    /// Clients see only the operations marked here, and ServiceApp hosts WinConfig against this
    /// contract. Only XmlDirectExecute declares a typed ExceptionDetail fault.
    /// </summary>
    [ServiceContract]
    public interface IWinConfig
    {
        // Config from .NEt object calls
        [OperationContract]
        List<ConfigModuleParameters> GetConfig(List<ConfigModuleRequestParameters> request);

        [OperationContract]
        List<ConfigModuleParameters> SetConfig(List<ConfigModuleParameters> request);

        [OperationContract]
        RemoteExecuteResult Execute(string moduleName, string methodName, string param, string tag);

        [OperationContract]
        RemoteExecuteResult ExecuteUpload(string moduleName, string methodName, object param, string tag);
        // testing methods
        [OperationContract]
        bool TestConnection();

        // Config XML Direct calls
        [OperationContract]
        string XmlDirectGetConfig(string xmlRequest);
        [OperationContract]
        string XmlDirectSetConfig(string xmlRequest);

        [OperationContract]
        [FaultContract(typeof(ExceptionDetail))]
        string XmlDirectExecute(string xmlRequest);

        [OperationContract]
        string[] GetInstalledModules();
    }

    #endregion


    public class WinConfig : IWinConfig
    {
        #region .Net object calls

        public List<ConfigModuleParameters> GetConfig(List<ConfigModuleRequestParameters> request)
        {
            try
            {
                List<ConfigModuleParameters> moduleParams = new List<ConfigModuleParameters>();
                ModuleManager modManager = new ModuleManager();

                foreach (ConfigModuleRequestParameters modRequestP in request)
                {
                    // A module that cannot be found adds no entry and raises no error, so the
                    // reply can hold fewer items than the request. For example, requests for A, a
                    // missing module and B return entries for A and B only.
                    DoModuleFunction(modRequestP, modManager, XMLDialogFunction.GetConfig, moduleParams);
                }
                return moduleParams;
            }
            catch (Exception ex)
            {
                // Any exception aborts the whole batch and drops partial results. The client gets
                // a fault whose reason is the type and message, such as "System.ArgumentException
                // : message".
                throw new FaultException(new FaultReason(ex.GetType() + " : " + ex.Message));
            }
        }

        public List<ConfigModuleParameters> SetConfig(List<ConfigModuleParameters> request)
        {
            try
            {
                List<ConfigModuleParameters> moduleParams = new List<ConfigModuleParameters>();
                ModuleManager modManager = new ModuleManager();

                foreach (ConfigModuleParameters modP in request)
                {
                    // Property writes are applied to the loaded module object, and each reply
                    // entry records the outcome per property instead of echoing the values.
                    DoModuleFunction(modP, modManager, XMLDialogFunction.SetConfig, moduleParams);
                }
                return moduleParams;
            }
            catch (Exception ex)
            {
                throw new FaultException(new FaultReason(ex.GetType() + " : " + ex.Message));
            }
        }

        public RemoteExecuteResult Execute(string moduleName, string methodName, string param, string tag)
        {
            try
            {
                ModuleManager modManager = new ModuleManager();
                object moduleConfig;
                RemoteExecuteResult response = GetRemoteExecuteResult(moduleName, methodName, tag, modManager, out moduleConfig);
                // The log entry is written only when all four values match and reboot logging is
                // on. It is written before the method runs.
                if (moduleName == "PowerConfig" && methodName == "Restart" && param == "Reboot" && WebConfig.UseRebootLogging)
                    ServerLog.Log("Reboot", "4 of 6 - Reboot Request", "WinConfig");
                // The module may fill DataStreamWin through the ref argument, and that byte array
                // goes back to the client alongside the text result.
                response.Result = modManager.PerformExecuteSingleFunction(moduleConfig, methodName, param, ref response.DataStreamWin);
                return response;
            }
            catch (Exception ex)
            {
                throw new FaultException(new FaultReason(ex.GetType() + " : " + ex.Message));
            }
        }

        public RemoteExecuteResult ExecuteUpload(string moduleName, string methodName, object param, string tag)
        {
            try
            {
                ModuleManager modManager = new ModuleManager();
                object moduleConfig;
                RemoteExecuteResult response = GetRemoteExecuteResult(moduleName, methodName, tag, modManager, out moduleConfig);
                // This works the same as Execute, except that param is passed through as an object
                // and no reboot logging is done.
                response.Result = modManager.PerformExecuteSingleFunction(moduleConfig, methodName, param, ref response.DataStreamWin);
                return response;
            }
            catch (Exception ex)
            {
                throw new FaultException(new FaultReason(ex.GetType() + " : " + ex.Message));
            }
        }




        /// <summary>
        /// Copies module, method and tag into a new result with an empty Result and a null
        /// DataStreamWin, and hands back the loaded module. A missing module throws, and the
        /// calling operation turns that into a fault.
        /// </summary>
        private static RemoteExecuteResult GetRemoteExecuteResult(string moduleName, string methodName, string tag, ModuleManager modManager, out object moduleConfig)
        {
            var response = new RemoteExecuteResult() { ModuleName = moduleName, MethodName = methodName, Tag = tag, Result = string.Empty, DataStreamWin = null };
            moduleConfig = modManager.GetModuleByNameLoadIfRequired(moduleName);
            if (moduleConfig == null) throw new Exception("Server Module not found");
            return response;
        }

        private static void DoModuleFunction(ConfigModuleParametersBase moduleRequest, ModuleManager modManager, XMLDialogFunction func, ICollection<ConfigModuleParameters> moduleParams)
        {
            ConfigModuleParameters modP = new ConfigModuleParameters()
            {
                ModuleName = moduleRequest.ModuleName,
                Tag = moduleRequest.Tag
            };

            object moduleConfig = modManager.GetModuleByNameLoadIfRequired(moduleRequest.ModuleName);
            if (moduleConfig == null) return;

            // The dictionary is created here so the Get and Set helpers can add to it directly.
            modP.ParamValues = new Dictionary<string, string>();

            switch (func)
            {
                case XMLDialogFunction.GetConfig:
                    // The as casts match the list element types: GetConfig passes
                    // ConfigModuleRequestParameters and SetConfig passes ConfigModuleParameters.
                    GetModuleProperty(modManager, moduleRequest as ConfigModuleRequestParameters, moduleConfig, modP);
                    break;
                case XMLDialogFunction.SetConfig:
                    SetModuleProperty(modManager, moduleRequest as ConfigModuleParameters, moduleConfig, modP);
                    break;
            }
            moduleParams.Add(modP);
        }

        private static void GetModuleProperty(ModuleManager modManager, ConfigModuleRequestParameters moduleRequest, object moduleConfig, ConfigModuleParameters moduleResponse)
        {
            // A null or empty Params list means read every property the module exposes.
            if (moduleRequest.Params == null || moduleRequest.Params.Count == 0)
            {
                var propertyNames = modManager.GetAllPropertyNames(moduleConfig);
                foreach (string property in propertyNames)
                {
                    var stringValue = modManager.GetModulePropertyValueText(moduleConfig, property);
                    moduleResponse.ParamValues.Add(property, stringValue);
                }
            }
            else
            {
                foreach (string property in moduleRequest.Params)
                {
                    var stringValue = modManager.GetModulePropertyValueText(moduleConfig, property);
                    // Dictionary.Add throws on a repeated name, so a request that lists the same
                    // property twice fails the whole GetConfig call.
                    moduleResponse.ParamValues.Add(property, stringValue);

                }
            }
        }

        private static void SetModuleProperty(ModuleManager modManager, ConfigModuleParameters moduleRequest, object moduleConfig, ConfigModuleParameters moduleResponse)
        {
            // KEY = propertyName - VALUE = propertyValueAsText
            foreach (KeyValuePair<string, string> entryParam in moduleRequest.ParamValues)
            {
                // Each property is set inside its own try, so one rejected value does not stop the
                // rest. For example, {A:"80", B:"x"} with B rejected yields {A:"True",
                // B:<exception message>}.
                try
                {
                    modManager.SetModulePropertyValueFromText(moduleConfig, entryParam.Key, entryParam.Value);
                    moduleResponse.ParamValues.Add(entryParam.Key, true.ToString());
                }
                catch (Exception ex)
                {
                    moduleResponse.ParamValues.Add(entryParam.Key, ex.Message);
                }
            }
        }

        #endregion


        #region testing methods

        /// <summary>
        /// Returns true whenever the call reaches the service, so clients can check the connection
        /// without touching any module.
        /// </summary>
        public bool TestConnection()
        {
            return true;
        }

        public string[] GetInstalledModules()
        {
            ModuleManager modManager = new ModuleManager();
            modManager.LoadAllModules();
            // All modules are loaded first so that LoadedModuleNames is filled on this fresh
            // manager. Exceptions here are not wrapped in a FaultException.
            return modManager.LoadedModuleNames.ToArray();
        }

        #endregion


        #region XML Direct calls
        public string XmlDirectGetConfig(string xmlRequest)
        {
            ModuleManager modManager = new ModuleManager();
            try
            {
                string result = modManager.PerformGetConfig(xmlRequest);
                return result;
            }
            catch (Exception ex)
            {
                // Failures come back as ordinary text, "False " followed by the message, so
                // callers must inspect the string instead of catching a fault.
                return false + " " + ex.Message;
            }


        }

        public string XmlDirectSetConfig(string xmlRequest)
        {
            ModuleManager modManager = new ModuleManager();
            try
            {
                modManager.PerformSetConfig(xmlRequest);
            }
            catch (Exception exception)
            {
                return false + " " + exception.Message;
            }
            // Success is the text "True", which matches the "False ..." failure format.
            return true.ToString();
        }

        public string XmlDirectExecute(string xmlRequest)
        {
            ModuleManager modManager = new ModuleManager();
            try
            {
                string result = modManager.PerformExecute(xmlRequest);
                return result;
            }
            catch (Exception ex)
            {

                // Wraps the exception in the ExceptionDetail fault declared on the contract, so
                // clients can catch FaultException<ExceptionDetail> and read the details.
                throw new FaultException<ExceptionDetail>(new ExceptionDetail(ex), ex.Message);
            }
        }
        #endregion
    }
}
