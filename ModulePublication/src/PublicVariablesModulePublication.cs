/*
 * Publishes PublicVariablesModule unchanged under the name "PublicVariablesConfig", which differs
 * from the class name.
 */
namespace ModulePublication
{
    using CALLABEX.IS.Janus;
    using PublicVariablesModuleLibrary;

    [ConfigModule("PublicVariablesConfig")]
    public class PublicVariablesModulePublication : PublicVariablesModule
    {
        public PublicVariablesModulePublication()
            : base()
        {
        }
    }
}
