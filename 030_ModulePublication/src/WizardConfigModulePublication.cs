using System.Web;
using CALLABEX.IS.Janus;
using CALLABEX.IS.Janus.Core;
using CALLABEX.IS.Janus.Interfaces;
using CALLABEX.IS.Janus.ConfigModuleInterfaces;
using ConfigModuleUtilsLibrary;
using WizardConfigModuleLibrary;
using CALLABEX.IS.Janus.Attributes;

namespace ModulePublication
{
    /// <summary>
    /// Publishes the wizard screen under the name "WizardConfig". All behaviour is inherited.
    /// </summary>
    [ConfigModule("WizardConfig")]
    public class WizardConfigModulePublication : WizardConfigModule
    {

        /// <summary>
        /// Parameterless, so the host can create it.
        /// </summary>
        public WizardConfigModulePublication()
            : base()
        {
        }
    }
}
