#region Using directives

using System;
using System.Collections.Generic;
using System.Text;

using System.Xml;
using System.Security;

using CALLABEX.IS.Janus.XMLHandling;
using Unity;

#endregion

namespace CALLABEX.IS.Janus.ConfigModuleManager
{
    /// <summary>
    /// Handle a recognised XML request about CALLABEX config modules
    /// </summary>
    internal class XMLConsumerGetConfig : XMLConsumer
    {
        #region Member variables

        StringBuilder _responseBuilder;

        ModuleManager _moduleManager;
        object _configModule;

        bool _paramsRequestedForThisModule;
        #endregion

        #region Public interface

        public XMLConsumerGetConfig(ModuleManager moduleManager, object configModule)
        {
            _moduleManager = moduleManager;
            _configModule = configModule;
            _paramsRequestedForThisModule = false;
        }

        public override bool HandleNode(XmlReader reader)
        {
            switch (reader.LocalName.ToLower())
            {
                case "module":
                    return HandleModuleNode(reader);                    
                case "param":
                    return HandleParamNode(reader);
            }
            return true;
        }

        public string SimulatedGetAllRequest()
        {
            AddModuleResponseStart();
            this.AddAllParameterValueResponses();
            AddModuleResponseEnd();

            string sOut = _responseBuilder.ToString();
            _responseBuilder = null;
            return sOut;
        }

        #endregion

        #region Internal methods


        #region Respond to <module> tags

        /// <summary>
        /// Handle a module node. Respond with the requested parameters, or with all parameters if none were requested
        /// </summary>
        private bool HandleModuleNode(XmlReader reader)
        {
            if (reader.IsStartElement())
            {
                AddModuleResponseStart();
                _paramsRequestedForThisModule = false;

                if (!reader.IsEmptyElement)
                {
                    return true; // Remaining parameter data will be handled by HandleParamNode
                }
            }

            // Add all parameters (if not done yet)
            if (!_paramsRequestedForThisModule)
            {
                AddAllParameterValueResponses();
            }

            AddModuleResponseEnd();
            // Push this completed structure to this conversion object as an object for transfer
            AddCompletedObject(_responseBuilder.ToString());

            // The module response is complete
            IsFinished = true;
            _responseBuilder = null;
            return true;
        }

        private void AddModuleResponseStart()
        {
            string moduleName = ModuleManager.GetModuleNameFromAttribute(_configModule.GetType());

            _responseBuilder = new StringBuilder("<module name=\"");
            _responseBuilder.Append(moduleName);
            _responseBuilder.Append("\"><output>");
        }

        private void AddModuleResponseEnd()
        {
            _responseBuilder.Append("</output></module>");
        }

        
        #endregion
        #region Respond to params

        private bool HandleParamNode(XmlReader reader)
        {
            if (reader.IsStartElement())
            {
                // Get the attribute that specified the param name
                string paramName = GetAttributeValue(reader, "name");
                if (string.IsNullOrEmpty(paramName))
                {
                    return true; // structure problem - but don't stop processing other modules
                }

                AddParameterValueResponse(paramName);
                _paramsRequestedForThisModule = true;
            }

            return true;
        }

        #endregion

        private void AddAllParameterValueResponses()
        {
            IEnumerable<string> paramNames = _moduleManager.GetAllPropertyNames(_configModule);
            foreach (string paraName in paramNames)
            {
                AddParameterValueResponse(paraName);
            }
        }

        private void AddParameterValueResponse(string parameterName)
        {
            string sValue = _moduleManager.GetModulePropertyValueText(_configModule, parameterName);
			_responseBuilder.Append("<param name=\"");
			_responseBuilder.Append(parameterName);
			_responseBuilder.Append("\">");
			// Text is escaped; a serialized value is XML and goes in as it is.
			bool isText = _configModule.GetType().GetProperty(parameterName)?.PropertyType == typeof(string);
			_responseBuilder.Append(isText ? SecurityElement.Escape(sValue) : sValue);
			_responseBuilder.Append("</param>");
        }
        #endregion
    }
}
