/*
 * Publishes SoundConfigModule unchanged under the name "SoundConfig" through the ConfigModule
 * attribute.
 */
namespace ModulePublication
{
    using System.Web;
    using System.Timers;
    using CALLABEX.IS.Janus;
    using ConfigModuleUtilsLibrary;
    using SoundConfigModuleLibrary;
 
    [ConfigModule("SoundConfig")]
    public class SoundModulePublication : SoundConfigModule
    {
        /// <summary>
        /// Only forwards to the base constructor.
        /// </summary>
        public SoundModulePublication()
            : base()
        {
        }
    }
}
