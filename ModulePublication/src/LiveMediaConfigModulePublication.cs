/*
 * Publishes LiveMediaConfigModule unchanged under the name "LiveMediaConfig" through the
 * ConfigModule attribute, with no members of its own.
 */
namespace ModulePublication
{
    using System.Web;
    using System.Timers;
    using CALLABEX.IS.Janus;
    using ConfigModuleUtilsLibrary;
    using LiveMediaConfigModuleLibrary;
    using NetLinxConfigModuleLibrary;

    [ConfigModule("LiveMediaConfig")]
    public class LiveMediaConfigModulePublication : LiveMediaConfigModule
    {
        /// <summary>
        /// Only forwards to the base constructor.
        /// </summary>
        public LiveMediaConfigModulePublication()
            : base()
        {
        }

    }
}
