/*
 * Publishes SerialControlModule unchanged under the name "SerialControl" through the ConfigModule
 * attribute.
 */
using System.Web;
using CALLABEX.IS.Janus;
using ConfigModuleUtilsLibrary;
using SerialControlModuleLibrary;
using System.Timers;
using NetLinxConfigModuleLibrary;

namespace ModulePublication
{
    [ConfigModule("SerialControl")]
    public class SerialControlModulePublication : SerialControlModule
    {
        /// <summary>
        /// Does nothing beyond calling the base constructor.
        /// </summary>
        public SerialControlModulePublication()
            : base()
        {
        }
    }
}
