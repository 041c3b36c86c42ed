#region Using directives

using System;
using System.Xml;
using System.IO;
using System.Xml.Serialization;

using CALLABEX.IS.Janus.XMLHandling;
using Unity;

#endregion

namespace CALLABEX.IS.Janus.ConfigModuleManager
{ 
    /// <summary>
    /// Handle a recognised XML request to set parameters in CALLABEX config modules
    /// </summary>
    internal class XMLConsumerSetConfig : XMLConsumer
    {
        #region Member variables

        ModuleManager _moduleManager;
        object _configModule;        
        
        #endregion

        #region Public interface

        public XMLConsumerSetConfig(ModuleManager moduleManager, object configModule)
        {
            _moduleManager = moduleManager;
            _configModule = configModule;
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

        #endregion

        #region Internal methods


        /// <summary>
        /// Handle a module node. The module is finished at its end tag, or at once if it is empty
        /// </summary>
        private bool HandleModuleNode(XmlReader reader)
        {
            // The module tag is complete
            if (!reader.IsStartElement() || reader.IsEmptyElement)
            {
                IsFinished = true;
            }
            return true; // no response to set commands

        }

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

                // Get the new value for the parameter - addressing the most likely cases first
                string newValueText = String.Empty;
                if (reader.IsEmptyElement)
                {
                    // no content - handle as empty text data
                    _moduleManager.SetModulePropertyValueFromText(_configModule, paramName, newValueText);
                    return true;
                }
                reader.Read();  // move to the first node
                if (reader.IsStartElement() || reader.IsEmptyElement)
                {
                    // There is an enclosed tag - use it to determine what value to use to configure the module
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.OmitXmlDeclaration = true;                    
                    settings.ConformanceLevel = ConformanceLevel.Auto;                    

                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    ns.Add("", "");

                    StringWriter textWriter = new StringWriter();
                    using (XmlWriter writer = XmlWriter.Create(textWriter, settings))
                    {
                        // write one node tree and advance to the outer level from which the tree was reading
                        writer.WriteNode(reader, true);
                    }

                    newValueText = textWriter.ToString();
                    _moduleManager.SetModulePropertyValueFromText(_configModule, paramName, newValueText);

                    return false; // we have already positioned the reader to the next unread data
                }
                else
                {
                    // text start immediately after the tag - handle as basic text data
                    newValueText = reader.ReadContentAsString();
                    _moduleManager.SetModulePropertyValueFromText(_configModule, paramName, newValueText);
                    return true;
                }
            }

            return true;
        }


        #endregion
    }

}
