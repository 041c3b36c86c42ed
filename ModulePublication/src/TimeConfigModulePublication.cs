/*
 * Publishes TimeConfigModule unchanged under the name "TimeConfig" through the ConfigModule
 * attribute.
 */
using System.Web;
using System.Timers;
using CALLABEX.IS.Janus;
using ConfigModuleUtilsLibrary;
using TimeConfigModuleLibrary;
using NetLinxConfigModuleLibrary;

namespace ModulePublication
{
    [ConfigModule("TimeConfig")]
    public class TimeConfigModulePublication : TimeConfigModule
    {
        /// <summary>
        /// Does nothing beyond calling the base constructor.
        /// </summary>
        public TimeConfigModulePublication()
            : base()
        {
        }
    }
}
