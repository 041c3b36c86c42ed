/*
 * Publishes WizardConfigModule unchanged under the name "WizardConfig" through the ConfigModule
 * attribute.
 */
using System.Web;
using CALLABEX.IS.Janus;
using ConfigModuleUtilsLibrary;
using WizardConfigModuleLibrary;

namespace ModulePublication
{
    [ConfigModule("WizardConfig")]
    public class WizardConfigModulePublication : WizardConfigModule
    {

        /// <summary>
        /// Only forwards to the base constructor.
        /// </summary>
        public WizardConfigModulePublication()
            : base()
        {
        }
    }
}
