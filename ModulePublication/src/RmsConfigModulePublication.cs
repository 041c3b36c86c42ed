/*
 * Publishes RmsConfigModule unchanged through the ConfigModule attribute under the name
 * "RmsConfigView", which differs from the class name.
 */
namespace ModulePublication
{
    using System.Web;
    using System.Timers;
    using CALLABEX.IS.Janus;
    using ConfigModuleUtilsLibrary;
    using RmsConfigModuleLibrary;
    using NetLinxConfigModuleLibrary;
    using NetworkConfigModuleLibrary;

    [ConfigModule("RmsConfigView")]
    public class RmsConfigModulePublication : RmsConfigModule
    {
        /// <summary>
        /// Only forwards to the base constructor.
        /// </summary>
        public RmsConfigModulePublication()
            : base()
        {
        }
    }
}
