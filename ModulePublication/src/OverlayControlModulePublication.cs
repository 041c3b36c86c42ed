/*
 * Publishes OverlayControlModule unchanged under the name "OverlayControl" through the
 * ConfigModule attribute, adding no members of its own.
 */
namespace ModulePublication
{
    using System.Web;
    using System.Timers;
    using CALLABEX.IS.Janus;
    using ConfigModuleUtilsLibrary;
    using OverlayControlModuleLibrary;
    using NetLinxConfigModuleLibrary;
using AudioConfigModuleLibrary;

    [ConfigModule("OverlayControl")]
    public class OverlayControlModulePublication : OverlayControlModule
    {
        /// <summary>
        /// Does nothing beyond calling the base constructor.
        /// </summary>
        public OverlayControlModulePublication()
            : base()
        {
        }
    }
}
