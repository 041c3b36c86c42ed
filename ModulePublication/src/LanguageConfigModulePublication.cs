/*
 * Publishes LanguageConfigModule unchanged under the name "LanguageConfig" through the
 * ConfigModule attribute.
 */
namespace ModulePublication
{
    using System.Web;
    using System.Timers;
    using CALLABEX.IS.Janus;
    using ConfigModuleUtilsLibrary;
    using LanguageConfigModuleLibrary;

    [ConfigModule("LanguageConfig")]
    public class LanguageConfigModulePublication : LanguageConfigModule
    {
        /// <summary>
        /// The public parameterless constructor only calls the base one.
        /// </summary>
        public LanguageConfigModulePublication()
            : base()
        {
        }
    }
}
