/*
 * Data contracts carried by the WinConfig operations. They cover a base with module name and tag,
 * a request that lists property names to read, a set that maps property names to text, and an
 * execute result.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;
using CALLABEX.IS.Janus.ConfigModuleManager;


namespace CALLABEX.IS.Janus.WinConfigService
{
    // non-service methods call for object based requests 
    #region object based calls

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
        public System.Collections.Generic.Dictionary<string, string> ParamValues;
    }

    [DataContract]
    public class ConfigModuleRequestParameters : ConfigModuleParametersBase
    {
        /// <summary>
        /// A null or empty list asks for every property of the module.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<string> Params;
    }
    #endregion





    [DataContract]
    public class RemoteExecuteResult : ConfigModuleParametersBase
    {
        [DataMember]
        public string MethodName;
        [DataMember]
        public string Result;
        [DataMember]
        public byte[] DataStreamWin;
    }
}
