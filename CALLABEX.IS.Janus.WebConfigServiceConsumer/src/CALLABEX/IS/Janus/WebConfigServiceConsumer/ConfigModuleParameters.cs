using System.Collections.Generic;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer
{
    /// <summary>
    /// The values of one server module as the client keeps them: property name to value text.
    /// </summary>
    public class ConfigModuleParameters
    {
        public string ModuleName { get; set; }

        public string Tag { get; set; }

        public Dictionary<string, string> ParamValues { get; set; }
    }
}
