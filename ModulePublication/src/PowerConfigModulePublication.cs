/*
 * Publishes PowerConfigModule unchanged under the name "PowerConfig" through the ConfigModule
 * attribute.
 */
namespace ModulePublication
{
    using System.Web;
    using System.Timers;
    using CALLABEX.IS.Janus;
    using ConfigModuleUtilsLibrary;
    using PowerConfigModuleLibrary;

    [ConfigModule("PowerConfig")]
    public class PowerConfigModulePublication : PowerConfigModule
    {
        /// <summary>
        /// Only forwards to the base constructor.
        /// </summary>
        public PowerConfigModulePublication()
            : base()
        {
        }
    }
}
