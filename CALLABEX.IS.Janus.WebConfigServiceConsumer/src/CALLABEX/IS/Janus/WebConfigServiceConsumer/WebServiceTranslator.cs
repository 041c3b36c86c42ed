/*
 * Converts configuration-module parameters between the client's ConfigModuleParameters, whose
 * ParamValues hold key/value pairs, and the service's WebServiceConfigModuleParameters, whose
 * ParamValues are a list of Name/Value entries. Each single-object method copies ModuleName and
 * Tag and rebuilds the value list. Each collection overload maps its items through the matching
 * single-object method, one item at a time.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer
{
    /// <summary>
    /// Helper class to translate between WebService objects and Client objects
    /// </summary>
    public class WebServiceTranslator
    {
        #region ConfigModuleParameters

        #region ToWebServiceConfigModuleParameters

        public static wsWebConfigService.WebServiceConfigModuleParameters ToWebServiceConfigModuleParameters(ConfigModuleParameters input)
        {
            wsWebConfigService.WebServiceConfigModuleParameters output = new wsWebConfigService.WebServiceConfigModuleParameters { ModuleName = input.ModuleName, Tag = input.Tag };
            // A fresh collection is created here, so the result does not share a value list with
            // the input object.
            output.ParamValues = new System.Collections.ObjectModel.ObservableCollection<wsWebConfigService.WebServiceConfigModuleParamValue>();
            foreach (var item in input.ParamValues)
            {
                // Each pair becomes one entry; for example, key "Volume" with value "5" gives Name
                // "Volume" and Value "5".
                output.ParamValues.Add(new wsWebConfigService.WebServiceConfigModuleParamValue { Name = item.Key, Value = item.Value });
            }

            return output;
        }

        public static ObservableCollection<CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService.WebServiceConfigModuleParameters> ToWebServiceConfigModuleParameters(ObservableCollection<ConfigModuleParameters> input)
        {
            ObservableCollection<CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService.WebServiceConfigModuleParameters> output =
                new ObservableCollection<wsWebConfigService.WebServiceConfigModuleParameters>();

            // An empty input yields an empty collection; a null input, or a null item inside it,
            // throws.
            foreach (var item in input)
            {
                output.Add(ToWebServiceConfigModuleParameters(item));
            }

            return output;
        }
        #endregion

        #region FromWebServiceConfigModuleParameters
        public static ConfigModuleParameters FromWebServiceConfigModuleParameters(wsWebConfigService.WebServiceConfigModuleParameters input)
        {
            ConfigModuleParameters output = new ConfigModuleParameters { ModuleName = input.ModuleName, Tag = input.Tag };
            // Names become dictionary keys, so two entries with the same Name make Add throw
            // ArgumentException, and a null Name throws ArgumentNullException.
            output.ParamValues = new Dictionary<string, string>();
            foreach (var item in input.ParamValues)
            {
                output.ParamValues.Add(item.Name, item.Value);
            }

            return output;
        }

        public static ObservableCollection<ConfigModuleParameters> FromWebServiceConfigModuleParameters(ObservableCollection<CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService.WebServiceConfigModuleParameters> input)
        {
            ObservableCollection<ConfigModuleParameters> output = new ObservableCollection<ConfigModuleParameters>();

            // The output keeps the input order, so item i of the result comes from item i of the
            // input.
            foreach (var item in input)
            {
                output.Add(FromWebServiceConfigModuleParameters(item));
            }

            return output;
        }
        #endregion

        #endregion
    }
}
