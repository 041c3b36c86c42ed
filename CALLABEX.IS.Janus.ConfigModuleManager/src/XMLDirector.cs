#region Using directives

using System;
using System.Collections.Generic;

using System.Xml;

using CALLABEX.IS.Janus.XMLHandling;
using Unity;

#endregion

namespace CALLABEX.IS.Janus.ConfigModuleManager
{
    /// <summary>
    /// Dispatch work to specific modules in response to XML requests
    /// </summary>
    internal class XMLDirector : XMLConsumer
    {
        #region Member variables

        ModuleManager _moduleManager;
        XMLDialogFunction _function;
        bool _moduleRequested;
        string _sXMLOut;
        #endregion

        #region Public interface

        public XMLDirector(ModuleManager   moduleManager, XMLDialogFunction function)
        {
            if (moduleManager == null)
            {
                throw new Exception("XMLDirector require a module manager");
            }

            _moduleManager = moduleManager;
            _function = function;
            _sXMLOut = string.Empty;            
            _moduleRequested = false;
        }

        public override bool HandleNode(XmlReader reader)
        {
            switch (reader.LocalName.ToLower())
            {
                case "modules":
                    return HandleModulesNode(reader);
                case "module":
                    return HandleModuleNode(reader);
            }
            return true;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// All commands lie within a root element called modules. Adjust the parser according to 
        /// whether we are still waiting for a local element
        /// </summary>
        bool HandleModulesNode(XmlReader reader)
        {
            if (reader.IsStartElement())
            {
                // Add the root tag to the output
                AddCompletedObject("<modules>");

                _moduleRequested = false;

                if (!reader.IsEmptyElement)
                {
                    return true;
                }
            }

            // Need to do a "get all" if no specific requests for data from any module
            if (!_moduleRequested && _function == XMLDialogFunction.GetConfig)
            {
                AddConfigResponsesFromAllModules();
            }

            
            // Close the root tag in the output
            AddCompletedObject("</modules>");

            // Once we  close the first level tag, then the communications ends
            IsFinished = true;

            return true;
        }
        /// <summary>
        /// If this module received a start element, then attempt to redispatch to the 
        /// correct module
        /// </summary>
        private bool HandleModuleNode(XmlReader reader)
        {
            string localName = reader.LocalName.ToLower();
            switch (localName)
            {
                case "module":
                    if (reader.IsStartElement())
                    {
                        return HandleStartOfModule(reader);
                    }
                    break; // nothing we can do with the end of this module
            }
            return true;
        }

        /// <summary>
        /// Handle receipt of an open module tag. Load the DLL on demand. Redispatch the command
        /// acording to function
        /// </summary>
        private bool HandleStartOfModule(XmlReader reader)
        {
            string moduleName = GetAttributeValue(reader, "name");
            
            object configModule = _moduleManager.GetModuleByName(moduleName);
            if (configModule == null)
            {
                _moduleManager.RefreshLoadedModules();
                configModule = _moduleManager.GetModuleByName(moduleName);
            }
            
            // Not listed - see if we can load the module into the module registry
            if (configModule == null)
            {
                string dllName = GetAttributeValue(reader, "dllname");
                if (!string.IsNullOrEmpty(dllName))
                {
                    configModule = _moduleManager.LoadModuleFromNamedDLL(moduleName, dllName);
                }
            }

            if (configModule == null)            
            {
                // Do not respond to requests for modules we do not have
                throw new Exception("Module not available - " + moduleName);                 
            }

            // Respond to both the start and end parts of a module tag
            SubConsumer = GetModuleConsumerForFunction(configModule);
            if (SubConsumer == null)
            {
                throw new Exception("Module doen not expect this query - " + moduleName);
            }
            
            _moduleRequested = true;
            return true;            
        }

        private XMLConsumer GetModuleConsumerForFunction(object configModule)
        {
            switch (_function)
            {
                case XMLDialogFunction.GetConfig:
                    return new XMLConsumerGetConfig(_moduleManager, configModule);
                case XMLDialogFunction.SetConfig:
                    return new XMLConsumerSetConfig(_moduleManager, configModule);
                case XMLDialogFunction.Execute:
                    return new XMLConsumerExecute(_moduleManager, configModule);
                default:
                    throw new Exception("Unknown function requested : " + _function.ToString());
            }
        }

        private void AddConfigResponsesFromAllModules()
        {
            // Allow one level of request about all registered modules, loading them first
            _moduleManager.RefreshLoadedModules();
            IEnumerable<string> moduleNames = _moduleManager.LoadedModuleNames;
            foreach (string moduleName in moduleNames)
            {
                object module = _moduleManager.GetModuleByName(moduleName);

                XMLConsumerGetConfig getConfigHandler = new XMLConsumerGetConfig(_moduleManager, module);
                string completed = getConfigHandler.SimulatedGetAllRequest();
                AddCompletedObject(completed);
               
            }
        }

        #endregion
        
    }
}
