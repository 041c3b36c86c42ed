using System;
using System.Resources;

namespace CALLABEX.IS.Janus
{    
    /// <summary>
    /// The ConfigModuleInterfaces project contains two assemblies: one for the config module
    /// interface and one for the config module manager interface. 
    /// 
    /// The config module manager is the host that is responsible for loading all of
    /// the config modules, as well as handling the getting and setting of property values as
    /// well as executing functions. 
    /// 
    /// In addition, the config modules are supposed to receive input from the config module
    /// manager and make changes (executing functions or getting and setting properties).
    /// 
    /// This assembly contains the config module interface which contains the contract that
    /// all the config modules must implement. There is no common code for config modules,
    /// but the IConfigModule interface contract must be adhered to.
    /// 
    ///              N O T E !!!!
    ///              
    /// Any changes to this interface contract must be *super* backwardly compatible.
    /// 
    /// </summary>
    public interface IConfigModule 
    {        
        //----------- E V E N T S ------------------
        /// <summary>
        /// Raised when the config module sends a notification to its client.
        /// </summary>
        event EventHandler NotificationFromConfigModule;
    }
}
