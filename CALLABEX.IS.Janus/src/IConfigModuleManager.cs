using System.IO;
using System.Collections.Generic;

namespace CALLABEX.IS.Janus
{
    /// <summary>
    /// The ConfigModuleInterfaces project contains two assemblies: one for the config module
    /// interface and one for the config module manager interface. 
    /// 
    /// The config module manager interface will contain the contract definition of the host
    /// that is responsible for loading all of the interfaces, as well as handling the getting
    /// and setting of property values as well as executing functions. 
    /// 
    /// In addition, the config modules are supposed to receive input from the config module
    /// manager and make changes (executing functions or getting and setting properties).
    /// 
    /// This assembly contains the config module manager interface which contains the contract that
    /// the implementation must implement. There is no common code for config module manager,
    /// but the IConfigModuleManager interface contract must be adhered to.
    /// 
    ///              N O T E !!!!
    ///              
    /// Any changes to this interface contract must be *super* backwardly compatible.
    /// 
    /// </summary>
    public interface IConfigModuleManager
    {        
        // ABSTRACT FUNCTION METHODS
        //--------------------------

        /// <summary>
        /// Load the config modules.
        /// </summary>
        void LoadAllModules();

        /// <summary>
        /// Simple implementation that streams XML data from the collection of modules,
        /// such as its property values.
        /// </summary>
        /// <param name="inputStream"></param>
        /// <param name="outputStream"></param>
        /// <returns></returns>
        string PerformGetConfig(Stream inputStream, Stream outputStream);

        /// <summary>
        /// Simple implementation that returns an XML string that represents the state of the collection of modules,
        /// such as its property values.
        /// </summary>
        /// <param name="xmlInput"></param>
        /// <returns></returns>
        string PerformGetConfig(string xmlInput);
        
        /// <summary>
        /// Simple implementation that stores XML data input into the collection of modules,
        /// such as setting its property values.
        /// </summary>
        /// <param name="inputStream"></param>
        void PerformSetConfig(Stream inputStream);

        /// <summary>
        /// Simple implementation that stores the XML string input into the collection of modules,
        /// such as setting its property values.
        /// </summary>
        /// <param name="xmlInput"></param>
        void PerformSetConfig(string xmlInput);

        /// <summary>
        /// Simple implementation that executes a single function.
        /// </summary>
        /// <param name="moduleName"></param>
        /// <param name="functionName"></param>
        /// <param name="sIn"></param>
        string PerformExecuteSingleFunction(string moduleName, string functionName, string sIn); 

        /// <summary>
        /// Simple implementation that executes a series of functions with corresponding parameters.
        /// </summary>
        /// <param name="xmlInput"></param>
        string PerformExecute(string xmlInput);

        /// <summary>
        /// Return a list of the dynamically loaded modules.
        /// </summary>
        /// <returns></returns>
        IEnumerable<string> LoadedModuleNames {get;}
    }   
}
