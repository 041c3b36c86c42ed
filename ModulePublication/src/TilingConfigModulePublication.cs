/*
 * Publishes TilingConfigModule unchanged under the name "TilingConfig" through the ConfigModule
 * attribute.
 */
namespace ModulePublication
{
    using System.Web;
    using System.Timers;
    using CALLABEX.IS.Janus;
    using ConfigModuleUtilsLibrary;
    using TilingConfigModuleLibrary;

    [ConfigModule("TilingConfig")]
    public class TilingConfigModulePublication : TilingConfigModule
    {
        /// <summary>
        /// Only forwards to the base constructor.
        /// </summary>
        public TilingConfigModulePublication()
            : base()
        {
        }
    }
}
