/*
 * Publishes NetLinxConfigModule unchanged under the name "NetLinxConfig" through the ConfigModule
 * attribute.
 */
namespace ModulePublication
{
    using CALLABEX.IS.Janus;
    using NetLinxConfigModuleLibrary;

    [ConfigModule("NetLinxConfig")]
    public class NetLinxConfigModulePublication : NetLinxConfigModule
    {
        public NetLinxConfigModulePublication()
            : base()
        {
        }
    }
}
