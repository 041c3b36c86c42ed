/*
 * Data contracts for WCF messages. A base carries module name and tag; subclasses hold config
 * values as key/value pairs, requested parameter names, the result of a remote method call with a
 * byte payload, or config values as a list of name/value pairs.
 */
namespace WebConfigConsole.Web
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    [DataContract]
    public class ConfigModuleParametersBase
    {
        [DataMember]
        public string ModuleName { get; set; }

        [DataMember]
        public string Tag { get; set; }
    }

    [DataContract]
    public class ConfigModuleParameters : ConfigModuleParametersBase
    {
        [DataMember]
        public Dictionary<string, string> ParamValues;
    }

    [DataContract]
    public class ConfigModuleRequestParameters : ConfigModuleParametersBase
    {
        /// <summary>
        /// Names of the parameters whose values are requested.
        /// </summary>
        [DataMember]
        public List<string> Params;
    }

    [DataContract]
    public class RemoteExecuteResult : ConfigModuleParametersBase
    {
        [DataMember]
        public string MethodName;

        [DataMember]
        public string Result;

        /// <summary>
        /// Raw bytes returned alongside the Result string.
        /// </summary>
        [DataMember]
        public byte[] DataStreamWeb;
    }

    [DataContract]
    public class WebServiceConfigModuleParamValue
    {
        [DataMember]
        public string Name;

        [DataMember]
        public string Value;
    }

    [DataContract]
    public class WebServiceConfigModuleParameters : ConfigModuleParametersBase
    {
        /// <summary>
        /// Carries the same kind of data as ConfigModuleParameters.ParamValues, but as a list of
        /// name/value objects instead of a dictionary.
        /// </summary>
        [DataMember]
        public List<WebServiceConfigModuleParamValue> ParamValues;
    }
}
