/*
 * Publishes BabelConfigModule unchanged under the name "BabelConfig" through the ConfigModule
 * attribute.
 */
namespace ModulePublication
{
    using System.Web;
    using System.Timers;
    using CALLABEX.IS.Janus;
    using ConfigModuleUtilsLibrary;
    using BabelConfigModuleLibrary;

    [ConfigModule("BabelConfig")]
    public class BabelConfigModulePublication : BabelConfigModule
    {
        /// <summary>
        /// Only forwards to the parameterless base constructor.
        /// </summary>
        public BabelConfigModulePublication()
            : base()
        {
        }
    }
}
