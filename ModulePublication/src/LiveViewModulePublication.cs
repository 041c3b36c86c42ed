/*
 * Publishes LiveViewModule unchanged under the name "LiveView" through the ConfigModule attribute.
 */
namespace ModulePublication
{
    using System.Web;
    using System.Timers;
    using CALLABEX.IS.Janus;
    using ConfigModuleUtilsLibrary;
    using LiveViewModuleLibrary;
    using NetLinxConfigModuleLibrary;

    [ConfigModule("LiveView")]
    public class LiveViewModulePublication : LiveViewModule
    {
        /// <summary>
        /// The public parameterless constructor only calls the base one.
        /// </summary>
        public LiveViewModulePublication()
            : base()
        {
        }
    }
}
