/*
 * Publishes AudioConfigModule unchanged under the name "AudioConfig" through the ConfigModule
 * attribute and adds no members of its own.
 */
namespace ModulePublication
{
    using System.Threading;
    using System.Web;
    using Timer = System.Timers.Timer;
    using CALLABEX.IS.Janus;
    using ConfigModuleUtilsLibrary;
    using AudioConfigModuleLibrary;
    using NetLinxConfigModuleLibrary;

    [ConfigModule("AudioConfig")]
    public class AudioConfigModulePublication: AudioConfigModule
    {
        /// <summary>
        /// Does nothing beyond calling the base constructor.
        /// </summary>
        public AudioConfigModulePublication()
            : base()
        {
        }

    }
}
