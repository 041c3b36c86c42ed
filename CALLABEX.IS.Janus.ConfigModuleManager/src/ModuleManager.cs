#region Using directives

using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Reflection;


using ConfigModuleUtilsLibrary;
using CALLABEX.IS.Janus.XMLHandling;
using Unity;
using Unity.Injection;

#endregion

namespace CALLABEX.IS.Janus.ConfigModuleManager
{
    public   class ModuleManager
        : IConfigModuleManager
    {
        #region Public Member variables

        public EventHandler NotificationFromModule;
        #endregion

        #region Private Member variables

        private IUnityContainer _unityContainer;
        private IFileSystem FileSystem;
        private IAssemblyInfo AssemblyInfo;

        private PropertyReflectorFactory _reflectorFactory; // to allow reflection config on this module's properties

        private List<string> _moduleNames = new List<string>();

        #endregion

        #region Public interface

        public ModuleManager()
        {
            _unityContainer = new UnityContainer();

            _reflectorFactory = new PropertyReflectorFactory();
            _reflectorFactory.RegisterAvailableReflectors(_unityContainer);

            FileSystem = new global::ConfigModuleUtilsLibrary.FileSystem();
            AssemblyInfo = new AssemblyInfo();
        }

        internal ModuleManager(IUnityContainer AUnityContainer, IFileSystem AFileSystem, IAssemblyInfo AnAssemblyInfo, PropertyReflectorFactory reflectorFactoryForTesting)
        {
            if (AUnityContainer == null)
            {
                _unityContainer = new UnityContainer();
            }
            else
            {
                _unityContainer = AUnityContainer;
            }

            if (reflectorFactoryForTesting == null)
            {
                _reflectorFactory = new PropertyReflectorFactory();
            }
            else
            {
                _reflectorFactory = reflectorFactoryForTesting;
            }
            _reflectorFactory.RegisterAvailableReflectors(_unityContainer);

            FileSystem = AFileSystem;
            AssemblyInfo = AnAssemblyInfo;
        }

        public IUnityContainer TheUnityContainer
        {
            get
            {
                return _unityContainer;
            }
        }

        #region IConfigModuleManager Members

        /// <summary>
        /// Handle XML response to an incoming request for specific module parameters. 
        /// Stream the response into the output stream if the output stream is provided, otherwise return the response as a string
        /// </summary>
        public string PerformGetConfig(Stream inputStream, Stream outputStream)
        {
            XMLDirector configXMLConsumer = new XMLDirector(this, XMLDialogFunction.GetConfig);
              
            XMLResponseDestination destination = new XMLResponseDestination(outputStream);

            XMLParser parser = new XMLParser(inputStream, configXMLConsumer, destination);

            parser.Parse();

            if (outputStream == null)
            {            
                return destination.GetResponseAsText(); 
            }

            return string.Empty; // The response is in the output stream
        }

        /// <summary>
        /// Handle XML response to an incoming request for specific module parameters. 
        /// Return the response as a string
        /// </summary>
        public string PerformGetConfig(string xmlInput)
        {
            using (var inputStream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(xmlInput)))
            {
                return PerformGetConfig(inputStream, null);
            }
        }

        /// <summary>
        /// Handle XML response to an incoming set config command
        /// </summary>
        public void PerformSetConfig(Stream inputStream)
        {
            XMLDirector configXMLConsumer = new XMLDirector(this, XMLDialogFunction.SetConfig);

            XMLParser parser = new XMLParser(inputStream, configXMLConsumer, null);

            parser.Parse();
        }

        /// <summary>
        /// Handle XML response to an incoming set config command from text
        /// </summary>
        public void PerformSetConfig(string xmlInput)
        {
            using (var inputStream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(xmlInput)))
            {
                PerformSetConfig(inputStream);
            }
        }

        /// <summary>
        /// Handle Execute an incoming command that has a wide variety of responses 
        /// Stream the response into the output stream if the output stream is provided, otherwise return the response as a string
        /// </summary>
        public string PerformExecute(Stream inputStream, Stream outputStream)
        {            
            XMLDirector executeXMLConsumer = new XMLDirector(this, XMLDialogFunction.Execute);

            XMLResponseDestination destination = new XMLResponseDestination(outputStream);

            XMLParser parser = new XMLParser(inputStream, executeXMLConsumer, destination);

            parser.Parse();

            if (outputStream == null)
            {
                return destination.GetResponseAsText();
            }

            return string.Empty; // The response is in the output stream

        }

        /// <summary>
        /// Handle XML response to an incoming command for a module to execute some functionality. 
        /// Return the response as a string
        /// </summary>
        public string PerformExecute(string xmlInput)
        {
            using (var inputStream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(xmlInput)))
            {
                return PerformExecute(inputStream, null);
            }

        }

        /// <summary>
        /// Execute some config module function directly
        /// </summary>
        public string PerformExecuteSingleFunction(string moduleName, string functionName, string sIn)
        {
            object configModule = GetModuleByName(moduleName);
            if (configModule == null)
            {
                throw new Exception("Module is not available : " + moduleName);
            }

            byte[] dataStream = null;
            return PerformExecuteSingleFunction(configModule, functionName, (object)sIn, ref dataStream);
        }

        /// <summary>
        /// Execute some config module function directly on a binary stream
        /// </summary>
        public string PerformExecuteSingleFunction(object configModule, string functionName, object parameter, ref byte[] dataStream)
        {
            Type configModuleType = configModule.GetType();

            string stringParameter = parameter as string;
            if (stringParameter != null || parameter == null)
            {
                // Take a text parameter and no input data
                MethodInfo callableMethod = configModuleType.GetMethod(functionName, new Type[] { typeof(string), typeof(int) });
                if (callableMethod == null)
                {
                    callableMethod = configModuleType.GetMethod(functionName, new Type[] { typeof(string) });
                    if (callableMethod == null)
                    {
                        callableMethod = configModuleType.GetMethod(functionName, new Type[] {  });
                        if (callableMethod == null)
                        {
                           throw new Exception("Function is not available : " + functionName);
                        }

                        object result = callableMethod.Invoke(configModule, null);

                        if (result != null)
                        {
                            return result.ToString();
                        }

                        return string.Empty;
                    }

                    object result2 = callableMethod.Invoke(configModule, new string[] { stringParameter });
                    if (result2 != null)
                    {                        
                        return result2.ToString();
                    }

                    return string.Empty;
                }

                // Text in, binary data out
                object result3 = callableMethod.Invoke(configModule,
                     new object[] { stringParameter,0 });

                dataStream = (byte[])result3;
                if (dataStream != null)
                {                    
                    return dataStream.Length + " bytes returned";                    
                }

                return string.Empty;
            }
            else
            {
                // Take a data input parameter
                byte[] byteParameter = parameter as byte[];
                if (byteParameter != null)
                {
                    // Take binary parameter and data input (e.g. for put command)
                    MethodInfo callableMethod = configModuleType.GetMethod(functionName, new Type[] { typeof(byte[]) });
                    if (callableMethod != null)
                    {
                        // return the result as text
                        object result = callableMethod.Invoke(configModule,new object[] { byteParameter });
                        if (result != null)
                        {
                            return result.ToString();
                        }
                    }
                   
                }
            }
            return string.Empty; // Unrecognised function for that module
        }

        /// <summary>
        /// Load all DLLs in the working directory, instantiating all module classes that implement IConfigModule interface
        /// </summary>
        public void LoadAllModules()
        {            
            string basepath = new FileInfo(AssemblyInfo.GetExecutingAssemblyLocation()).DirectoryName;
            
            IEnumerable<string> dllFilesInhOriginalFolder = FileSystem.GetFiles(basepath);
            foreach (string dllfile in dllFilesInhOriginalFolder)
            {                
                string filePath = Path.Combine(basepath, dllfile);

                IEnumerable<Type> moduleTypes = RegisterServicesAndGetAllConfigModuleTypesInDLL(filePath);
                if (moduleTypes != null)
                {
                    foreach (Type configModuleType in moduleTypes)
                    {
                        // got a candidate class
                        string moduleName = GetModuleNameFromAttribute(configModuleType);
                        // Register the configurable module here
                        TheUnityContainer.RegisterType(
                            typeof(object), configModuleType, moduleName,
                            new InjectionMember[0]);

                        if (!_moduleNames.Contains(moduleName))
                        {
                            _moduleNames.Add(moduleName); // used for generating a list of loaded modules
                        }

                        IConfigModule configModule = GetModuleByName(moduleName) as IConfigModule;
                        if (configModule != null)
                        {
                            // If this module supports notifications then wire up the notification events to the first notification path
                            configModule.NotificationFromConfigModule += new EventHandler(OnNotificationFromModule);
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// Refresh all module instances from the working area
        /// </summary>
        public void RefreshLoadedModules()
        {
            LoadAllModules();
        }

        /// <summary>
        /// Return the list of names of CALLABEX config modules that were loaded in the working folder
        /// </summary>
        public IEnumerable<string> LoadedModuleNames
        {
            get 
            {
                return _moduleNames.ToArray(); 
            }
        }

        /// <summary>
        /// Get a reference to the module registered with the corresponding name
        /// </summary>
        public object GetModuleByNameLoadIfRequired(string moduleName)
        {
            object moduleInstance = GetModuleByName(moduleName);
            if (moduleInstance == null)
            {
                // Search the local folder for a module with a matching name
                RefreshLoadedModules();
                moduleInstance = GetModuleByName(moduleName);
            }
            return moduleInstance;
        }

        public object GetModuleByName(string moduleName)
        {
            try
            {
                // Return the module instance
                object moduleInstance = TheUnityContainer.Resolve<object>(moduleName);
                if (moduleInstance.GetType() != typeof(object))
                {                    
                    return moduleInstance; // situation normal
                }
            }
            catch (Exception )
            { 
                // Fall out with null
            }
            return null;
        }

        /// <summary>
        /// Determine the name of the module from the Attribute applied to the module class
        /// </summary>
        public static string GetModuleNameFromAttribute(Type moduleType)
        {
            object[] attr = moduleType.GetCustomAttributes(false);
            foreach (object a in attr)
            {
                ConfigModuleAttribute moduleAttribute = a as ConfigModuleAttribute;
                if (moduleAttribute != null)
                {
                    return moduleAttribute.Name;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Test whether the named module is loaded
        /// </summary>
        internal bool ModuleIsLoaded(string moduleName)
        {
            return _moduleNames.Contains(moduleName);
        }

        /// <summary>
        /// Load the module with the given name from the given DLL
        /// </summary>
        internal IConfigModule LoadModuleFromNamedDLL(string moduleName, string DLLName)
        {
            if (string.IsNullOrEmpty(DLLName))
            {
                return null;
            }

            FileInfo fileInfo = new FileInfo(AssemblyInfo.GetExecutingAssemblyLocation());
            string basepath = fileInfo.Directory.FullName;
            if (!basepath.EndsWith("\\")) 
            { 
                basepath = basepath + "\\"; 
            }           

            while(DLLName.StartsWith("\\"))
            {
                DLLName = DLLName.Substring(1);
            }
            if (string.IsNullOrEmpty(DLLName))
            {
                return null;
            }
            if (!DLLName.ToUpper().EndsWith(".DLL"))
            {
                DLLName = DLLName + ".DLL";
            }

            string dllPath = Path.GetFullPath(Path.Combine(basepath, DLLName));
            if (!dllPath.StartsWith(basepath, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            IEnumerable<Type> moduleTypes = RegisterServicesAndGetAllConfigModuleTypesInDLL(dllPath);
            if (moduleTypes == null)
            {
                return null;
            }
            foreach (Type configModuleType in moduleTypes)
            {
                // got a candidate class
                string moduleTypeName = GetModuleNameFromAttribute(configModuleType);
                if (moduleTypeName != moduleName)
                {
                    continue; // not a module we are looking for
                }

                if (!_moduleNames.Contains(moduleName))
                {
                    _moduleNames.Add(moduleName); // used for generating a list of loaded modules
                }

                // Register the configurable module here
                TheUnityContainer.RegisterType(
                    typeof(object), configModuleType, moduleName,
                    new InjectionMember[0]);
                object moduleInstance = TheUnityContainer.Resolve<object>(moduleName);
                return moduleInstance as IConfigModule;
                
            }
            return null;


        }


        #endregion

        #region Internal methods


        /// <summary>
        /// Load the DLL, registering all services and registering the ones that implement configuration interfaces
        /// </summary>
        internal IEnumerable<Type> RegisterServicesAndGetAllConfigModuleTypesInDLL(string DLLName)
        {
            List<Type> moduleTypes = new List<Type>();

            FileInfo fi = new FileInfo(DLLName);
            if (string.Compare(fi.Extension,".dll",true) != 0)
            {
                return null; // Not something we need to load
            }        

            foreach (Type candidateClass in AssemblyInfo.GetExportedTypes(DLLName))
            {
                if (!candidateClass.IsClass)
                {
                    continue;
                }

               
                // got a candidate class
                object[] attr = candidateClass.GetCustomAttributes(false);
                foreach (object attribute in attr)
                {                   
                    ConfigModuleAttribute configModuleAttribute = attribute as ConfigModuleAttribute;

                    RegisteredServiceAttribute serviceAttribute = attribute as RegisteredServiceAttribute;

                    if (configModuleAttribute != null)
                    {
                        try
                        {
                            // Could be a candidate configurable module
                            if (moduleTypes == null)
                            {
                                moduleTypes = new List<Type>();
                            }

                            moduleTypes.Add(candidateClass);
                            break; // out of looking at the attributes
                        }
                        catch
                        {
                            break;
                        }
                    }

                    if (serviceAttribute != null)
                    {
                        if (serviceAttribute.Type == null)
                        {
                            TheUnityContainer.RegisterType(candidateClass, candidateClass, new InjectionMember[0]);
                        }
                        else
                        {
                            TheUnityContainer.RegisterType(serviceAttribute.Type, candidateClass, new InjectionMember[0]);
                        }
                        break;
                    }
                }
            }

            return moduleTypes;
        }


        #endregion
        #endregion

        #region Generic module configuration methods
        /// <summary>
        /// Create a list of the names of public module parameters that can be set. An empty list implies that the module does not support any configurable public parameters
        /// </summary>
        public IEnumerable<string> GetAllPropertyNames(Object configModule)
        {      
            List<string> paramNames = new List<string>();

            Type moduleType = configModule.GetType();
            
            // Find the matching property (if any)
            PropertyInfo[] properties = moduleType.GetProperties();

            foreach (PropertyInfo prop in properties)
            {
                // We only handle public readable properties of supported types
                if (prop.CanRead && PropertyReflectorFactory.IsSupportedPropertyType(prop))
                {
                    paramNames.Add(prop.Name);
                }
            }

            return paramNames;
        }

        public void SetModulePropertyValueFromText(Object configModule, string propertyName, string newValueText)
        {            
            Type moduleType = configModule.GetType();
            // Find the matching property (if any)
            PropertyInfo prop = moduleType.GetProperty(propertyName);
            if (prop == null)
            {
                throw new Exception("Property not known for the module");
            }

            // Get current value of property, and determine the "acceptable" type name from it (and hierarchy)
            object propValue = prop.GetValue(configModule, null);                            
            Type propType = prop.PropertyType;
            
            // Get a suitable property type "reflector" for the property value type, bind it to the property value

            IConfigModulePropertyReflector reflector = _reflectorFactory.CreateReflectorForProperty(propValue, propType);
            if (reflector == null)
            {
                throw new Exception("Cannot set that property");
            }

            // Use reflection to set the stored value of the property to match the value provided as a text string
            reflector.SetPropertyValueFromText(configModule, prop, newValueText);
        }

        /// <summary>
        /// Get the current value of the named property as a text string
        /// </summary>
        public string GetModulePropertyValueText(Object configModule, string propertyName)
        {
            try
            {
                Type moduleType = configModule.GetType();
                // Find the matching property (if any)
                PropertyInfo prop = moduleType.GetProperty(propertyName);
                if (prop == null)
                {
                    throw new Exception("Property not known for the module");
                }

                // Get current value of property, and determine the "acceptable" type name from it (and hierarchy)
                object propValue = prop.GetValue(configModule, null);
                Type propType = prop.PropertyType;

                // Get a suitable property type "reflector" for the property value type, bind it to the property value
                IConfigModulePropertyReflector reflector = _reflectorFactory.CreateReflectorForProperty(propValue, propType);
                if (reflector == null)
                {
                    throw new Exception("Cannot read that property");
                }

                string sOut = reflector.GetPropertyValueText(configModule);

                return sOut;

            }
            catch (Exception )
            {
                return string.Empty;
            }
        }

        #endregion
        #region NotificationFromModule implementation - link the module to any listenere
        /// <summary>
        /// On detecting a notification from a child module
        /// </summary>
        public void OnNotificationFromModule(object sender, EventArgs e)
        {
            if (NotificationFromModule != null)
            {
                NotificationFromModule.Invoke(sender, e);
            }
        }
        #endregion
    }
}
