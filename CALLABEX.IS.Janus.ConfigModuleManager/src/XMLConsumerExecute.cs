using System;
using System.Text;
using System.Xml;
using System.IO;
using ConfigModuleUtilsLibrary;
using CALLABEX.IS.Janus.XMLHandling;

namespace CALLABEX.IS.Janus.ConfigModuleManager
{
    /// <summary>
    /// Builds one module element per request, running each named param as a function on the config
    /// module and wrapping its result.
    /// </summary>
    internal class XMLConsumerExecute : XMLConsumer
    {
        #region Member Variables
        private StringBuilder _responseBuilder;        
        private ModuleManager _moduleManager;
        // the config module we will call into
        private Object _configModule;
        #endregion Member Variables

        #region Construction
        public XMLConsumerExecute(ModuleManager moduleManager, Object configModule)
        {
            _moduleManager = moduleManager;
            _configModule = configModule;
        }
        #endregion Construction

        public override bool HandleNode(XmlReader reader)
        {                        
            // Node names are matched ignoring case; any other node is passed over and reading
            // carries on.
            switch (reader.LocalName.ToLower())
            {
                case "module":
                    return HandleModuleNode(reader);

                case "param":
                    return HandleParamNode(reader);
            }

            return true;
        }

        private bool HandleModuleNode(XmlReader reader) 
        {                                    
            // We got a module node. It could be a response, or the closing of the
            // tag.  Once we accumulate everything, we should report that we're done.
            if (reader.IsStartElement() == true)
            {
                // The response is named by the module's attribute rather than by the name given in
                // the request.
                string moduleName = ModuleManager.GetModuleNameFromAttribute(_configModule.GetType());                

                // This should be <module name="MODULE_NAME_HERE">
                _responseBuilder = new StringBuilder("<module name=\"");
                _responseBuilder.Append(moduleName);
                _responseBuilder.Append("\">");                
            }

                // closing
            if (reader.IsStartElement() == false || reader.IsEmptyElement == true)
            {                
                // now add this to the list of completed objects
                _responseBuilder.Append("</module>");
                // Reaching the closing tag ends this consumer, and the finished module element
                // becomes one completed object.
                AddCompletedObject(_responseBuilder.ToString());
                IsFinished = true;
                _responseBuilder = null;
            }

            return true;
        }

        /// <summary>
        /// Runs the function named by the param's name attribute, passing the param's child element
        /// or its text as the argument.
        /// </summary>
        private bool HandleParamNode(XmlReader reader)
        {
            // Currently all the params we want are of the form
            // <param name="Param Name Here">VALUE_HERE</param>                                  

            string paramName = GetAttributeValue(reader, "name");

            // If there is no param name, move along
            if (String.IsNullOrEmpty(paramName) == true)
                return true;                      
            
            // The value should be the next node in line
            string functionArgumentText = String.Empty;
            if (reader.IsEmptyElement)
            {
                // no content - the function gets empty text
                AddFunctionResponse(paramName, functionArgumentText);
                return true;
            }
            // This steps past the param start tag, so the reader is now on the argument node.
            reader.Read();

            // if the node is an element...
            if (reader.IsStartElement() == true || reader.IsEmptyElement == true)
            {
                // ...serialize it...
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.OmitXmlDeclaration = true;
                settings.ConformanceLevel = ConformanceLevel.Auto;
                
                System.Xml.Serialization.XmlSerializerNamespaces nameSpaces = new System.Xml.Serialization.XmlSerializerNamespaces();
                nameSpaces.Add("", "");

                StringWriter stringWriter = new StringWriter();
                using (XmlWriter writer = XmlWriter.Create(stringWriter, settings))
                {
                    // WriteNode copies the whole subtree and moves the reader past it, so
                    // returning false keeps the caller from reading again.
                    writer.WriteNode(reader, true);
                }

                // ...and make it our function argument.
                functionArgumentText = stringWriter.ToString();                

                // perform the function we need to perform                
                AddFunctionResponse(paramName, functionArgumentText);

                // we don't need to call "Finish" on our node
                // specifically, because we let the writer or
                // reader call it.
                return false;
            }

            // ...otherwise, we should just be reading the text
            functionArgumentText = reader.ReadContentAsString();
            // Text arguments return true, unlike the element case, because the reader has not been
            // moved past the argument.
            AddFunctionResponse(paramName, functionArgumentText);         
            return true;
        }

        private void AddFunctionResponse(string functionName, string functionArgumentText) 
        {
            byte[] byteResult = null;
            // The byte result from the call is not used; only the string result goes into the
            // response.
            string functionResult = _moduleManager.PerformExecuteSingleFunction(_configModule, functionName, functionArgumentText, ref byteResult);

            _responseBuilder.Append("<param name=\"");
            _responseBuilder.Append(functionName);
            _responseBuilder.Append("\">");
            // The function name and result are added without escaping, so characters such as
            // quotes or angle brackets pass into the XML unchanged.
            _responseBuilder.Append(functionResult);  // don't want to append as an address, but as the actual result
            _responseBuilder.Append("</param>");
        }
    }
}
