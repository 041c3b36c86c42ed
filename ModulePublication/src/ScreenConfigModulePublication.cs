/*
 * Publishes ScreenConfigModule unchanged under the name "ScreenConfig" through the ConfigModule
 * attribute, with no members of its own.
 */
namespace ModulePublication
{
    using System.Web;
    using System.Timers;
    using CALLABEX.IS.Janus;
    using ConfigModuleUtilsLibrary;
    using ScreenConfigModuleLibrary;
    using NetLinxConfigModuleLibrary;

    [ConfigModule("ScreenConfig")]
    public class ScreenConfigModulePublication : ScreenConfigModule
    {
        /// <summary>
        /// Only forwards to the base constructor.
        /// </summary>
        public ScreenConfigModulePublication()
            : base()
        {
        }
    }
}
