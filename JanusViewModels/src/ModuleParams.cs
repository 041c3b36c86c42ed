/*
 * String constants naming server configuration modules; the class carries no instance state.
 */
namespace JanusViewModels
{
    public class ModuleParams
    {
        public ModuleParams()
        {
        }

        public const string NetLinxConfig = "NetLinxConfig";

        public const string PowerConfig = "PowerConfig";

        public const string FeedConfig = "FeedConfig";
    }
}
