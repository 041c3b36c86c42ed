/*
 * Publishes Rs232ControlModule unchanged under the name "Rs232Control" through the ConfigModule
 * attribute.
 */
using System.Web;
using System.Timers;
using CALLABEX.IS.Janus;
using ConfigModuleUtilsLibrary;
using Rs232ControlModuleLibrary;
using NetLinxConfigModuleLibrary;

namespace ModulePublication
{
    [ConfigModule("Rs232Control")]
    public class Rs232ConfigModulePublication : Rs232ControlModule
    {
        /// <summary>
        /// Adds no setup beyond the base constructor.
        /// </summary>
        public Rs232ConfigModulePublication()
            : base()
        {
        }
    }
}
