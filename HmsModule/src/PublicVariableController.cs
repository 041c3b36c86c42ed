/*
 * Keeps control methods registered with the RMS client in line with the public variables a player
 * exposes over HTTP. Init starts a thread timer whose Poll callback walks the entries added
 * through RegisterKey. For enumeration entries, Poll re-registers whenever the sorted enum list
 * changes. Other entries are registered once, and retried on later ticks until the client returns
 * a result. Static helpers set a variable by calling a URL on the player and read variable names
 * from the player's XML, leaving out names containing DEBUG.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Unity;
using RMSClient;
using RMSClient.XMLStructs;
using HealthMonitoringService.Properties;
using System.Threading;
using System.Xml;



namespace HmsModule
{
    public class PublicVariableController
    {
        private ILog Logger;
        private IRmsClient Client;
        private AssetDataContainer AssetContainer;
        private TimerContainer Timercontainer;
        /// <summary>
        /// Entries are added by RegisterKey and walked by Poll on the timer callback. Duplicate
        /// keys are not rejected.
        /// </summary>
        readonly List<ControlMethodSetup> KeyRegister = new List<ControlMethodSetup>(0);

        public PublicVariableController(IUnityContainer container)
        {
            Logger = container.Resolve<ILog>();
            Client = container.Resolve<IRmsClient>();
            AssetContainer = container.Resolve<AssetDataContainer>();
        }

        public void Init()
        {
            CreateTimer();
        }

        private void CreateTimer()
        {
            var CheckVarMins = Settings.Default.PublicVarCheckIntervalMins;

            // A zero or negative setting falls back to two minutes, so 0 gives a period of 120000
            // ms.
            if (CheckVarMins <= 0)
            {
                CheckVarMins = 2;
            }

            var period = new TimeSpan(0, CheckVarMins, 0);

            Timercontainer = new TimerContainer
            {
                Delegate = Poll,
                Period = Convert.ToInt64(period.TotalMilliseconds)
            };

            // The first callback runs after 1000 ms and then every Period ms. Keeping the timer in
            // Timercontainer.Ref holds a reference to it from this controller.
            Timer mytimer = new Timer(Timercontainer.Delegate, Timercontainer, 1000, Timercontainer.Period);
            Timercontainer.Ref = mytimer;
        }

        public void Poll(Object obj)
        {
            List<string> templist;

            foreach (ControlMethodSetup controlMethod in KeyRegister)
            {
                if (controlMethod.ParameterDatatype() == ParameterDataType.Enumeration)
                {
                    templist = controlMethod.GetEnumList();

                    if (templist != null)
                    {
                        // Sorting first makes the comparison ignore order, so ["b","a"] matches a
                        // stored ["a","b"] and does not cause a re-registration.
                        templist.Sort();

                        // A null stored list means the entry has not been set yet, so any non-null
                        // list goes on to SetNewList.
                        if (controlMethod.CurrentEnumList == null || !controlMethod.CurrentEnumList.SequenceEqual(templist))
                        {
                            SetNewList(templist, controlMethod);
                        }
                    }
                }
                else if (!controlMethod.HasBeenRegistered)
                {
                    RegisterMethod(controlMethod);
                }
            }
        }

        private void SetNewList(List<string> newlist, ControlMethodSetup controlMethod)
        {
            if (newlist == null || newlist.Count == 0)
            {
                return;
            }

            // At least one name must be non-empty. A list like ["", null] leaves CurrentEnumList
            // unchanged, so the next poll sees a difference again.
            if (newlist.Any(item => !string.IsNullOrEmpty(item)))
            {
                controlMethod.CurrentEnumList = newlist;
                Logger.Info("Updated Public Variables List: " + string.Join(", ", newlist.ToArray()));
                RegisterMethod(controlMethod);
            }
        }

        private void RegisterMethod(ControlMethodSetup controlMethod)
        {
            // A single-argument method that is not yet registered is registered only if its
            // variable name exists on the player (compared case-insensitively). Entries that are
            // already registered, or that take more arguments, skip this check.
            if (!controlMethod.HasBeenRegistered && controlMethod.SingleArgumentMethod && !CheckForPublicVariable(controlMethod.VariableName))
            {
                return;
            }

            var tempMethod = ControlMethodGenerator.GenerateControlMethods(Logger, controlMethod);
            var methodsResult = Client.RegisterControlMethodsViaObj(tempMethod, AssetContainer.PlayerAssetId);
            // The flag is set before the result is checked. A null result clears it, so Poll tries
            // a non-enum entry again on the next tick.
            controlMethod.HasBeenRegistered = true;

            if (methodsResult == null)
            {
                controlMethod.HasBeenRegistered = false;
                return;
            }
        }

        private bool CheckForPublicVariable(string key)
        {
            // A null logger keeps failures unlogged here. A null list, from a failed fetch or bad
            // XML, makes the check false.
            var varlist = GetPlayerPublicVariablesEnum(null);

            if (varlist != null && varlist.Any(name => string.Compare(key, name, StringComparison.OrdinalIgnoreCase) == 0))
            {
                return true;
            }

            return false;
        }

        public static bool SetPublicVariable(string varname, string value, ILog logger)
        {
            // Name and value are URL-escaped, and null becomes empty. For example, name "a b" and
            // value "1" end the URL with "a%20b=1".
            var url = Settings.Default.PlayerUrl + Settings.Default.PublicVarURL + Uri.EscapeDataString(varname ?? string.Empty) + "=" + Uri.EscapeDataString(value ?? string.Empty);
            var result = WebRequestHelper.GetUrl(url, "Failed to Set Public Variable. Player did not respond to: ", logger, 0);

            // Success needs the player's OK marker somewhere in the response. An empty response
            // counts as failure.
            if (!string.IsNullOrEmpty(result) && result.Contains(VariableConsts.PlayerOkResponse))
            {
                return true;
            }

            return false;
        }

        public static bool SetPublicVariable(MethodExecuteResult methodExecuteResult, ILog logger)
        {
            string varname = null;
            string varvalue = null;

            // Name and value can arrive in either order. After each one is read, the check sends
            // the request as soon as both are known, so only the first complete pair is sent. If
            // either is missing, the method returns false without contacting the player.
            foreach (var argument in methodExecuteResult.Arguments)
            {
                if (argument.Ordinal == VariableConsts.VariableNameOrdinal)
                {
                    varname = argument.Value;
                    bool publicVariable;

                    if (CheckSetPublicVariable(varvalue, varname, out publicVariable, logger))
                    {
                        return publicVariable;
                    }
                }

                if (argument.Ordinal == VariableConsts.VariableValueOrdinal)
                {
                    varvalue = argument.Value;
                    bool publicVariable;

                    if (CheckSetPublicVariable(varvalue, varname, out publicVariable, logger))
                    {
                        return publicVariable;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true only when a request was sent. publicVariable then carries that request's
        /// outcome; otherwise it is false.
        /// </summary>
        private static bool CheckSetPublicVariable(string varvalue, string varname, out bool publicVariable, ILog logger)
        {
            if (varname != null && varvalue != null)
            {
                publicVariable = SetPublicVariable(varname, varvalue, logger);
                return true;
            }

            publicVariable = false;
            return false;
        }
        
        public static List<string> GetPlayerPublicVariablesEnum(ILog logger)
        {
            var templist = new List<string>(0);
            var playerPublicVariablesXml = GetPlayerPublicVarsXml(logger);

            if(playerPublicVariablesXml == null)
            {
                return null;
            }

            // An exception while reading one node is logged and only that node is skipped. For
            // example, an element without a name attribute fails on keyItem.Value and ends in the
            // catch block.
            foreach (var node in playerPublicVariablesXml.ChildNodes)
            {
                try
                {
                    var attrCollection = ((XmlNode)node).Attributes;
                    if (attrCollection != null)
                    {
                        var keyItem = attrCollection.GetNamedItem("name");

                        // Upper-casing first excludes "debug" in any letter case, such as
                        // "DebugLevel".
                        if (!keyItem.Value.ToUpper().Contains("DEBUG"))
                        {
                            templist.Add(keyItem.Value);
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (logger != null)
                    {
                        logger.Error("GetPlayerPublicVariablesEnum: " + ex);
                    }
                }
            }
            // The result is an empty list, not null, when the XML loaded but held no usable names.
            // Null means the fetch or the parse failed.
            return templist;
        }

        private static XmlNode GetPlayerPublicVarsXml(ILog logger)
        {
            var retrievedList = WebRequestHelper.GetUrl(Settings.Default.PlayerUrl + Settings.Default.PublicVarXML, "Failed to get Public Variable Xml List ", logger, 0);

            if (string.IsNullOrEmpty(retrievedList))
            {
                return null;
            }

            var xmlDoc = new XmlDocument();
            // With no resolver, loading the document does not fetch external resources such as
            // DTDs.
            xmlDoc.XmlResolver = null;

            try
            {
                xmlDoc.LoadXml(retrievedList);
                // Gives the root element only if it is named publicvariables; any other root name
                // yields null.
                return xmlDoc.SelectSingleNode("publicvariables");
            }
            catch (Exception ex)
            {
                if(logger != null)
                {
                    logger.Error("Public Var Xml Error: " + ex.Message);
                }
            }

            return null;
        }

        public void RegisterKey(ControlMethodSetup methodKey)
        {
            KeyRegister.Add(methodKey);
        }

        public ControlMethodSetup GetKeyMethod(string methodKey)
        {
            // Matches keys by ordinal equality. Returns the first match when keys repeat, and null
            // when none matches.
            return KeyRegister.FirstOrDefault(method => methodKey == method.Key);
        }

        public bool IsKeyRegistered(string methodKey)
        {
            if (KeyRegister.Any(method => method.Key == methodKey))
            {
                return true;
            }

            return false;
        }
    }
}
