/*
 * Publishes TimesyncConfigModule unchanged under the name "TimesyncConfig" through the
 * ConfigModule attribute.
 */
using System.Web;
using CALLABEX.IS.Janus;
using ConfigModuleUtilsLibrary;
using TimesyncConfigModuleLibrary;
using NetLinxConfigModuleLibrary;
using System.Timers;

namespace ModulePublication
{
    [ConfigModule("TimesyncConfig")]
    public class TimesyncConfigModulePublication : TimesyncConfigModule
    {
        /// <summary>
        /// Does nothing beyond calling the base constructor.
        /// </summary>
        public TimesyncConfigModulePublication()
            : base()
        {
        }
    }
}
