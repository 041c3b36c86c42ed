/*
 * Works out parameter data types and maps parameter XML. GetDataType picks a ParameterDataType for
 * a parameter, letting a type name passed as text override the mapping from the parameter type.
 * The classes map parameter value lists, update results and reset requests for XmlSerializer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace RMSClient.XMLStructs
{
    public static class RmsParamConverter
    {
        /// <summary>
        /// Returns the first enum member whose name equals alternative, ignoring case; for example,
        /// boolean gives Boolean for any paramtype. A null or unmatched alternative falls back to
        /// the switch: Temperature gives Number, and unlisted types give String.
        /// </summary>
        public static ParameterDataType GetDataType(ParameterType paramtype, string alternative)
        {
            // if only possible to have one matched value then break out when found.
            IEnumerable<ParameterDataType> dataTypes = Enum.GetValues(typeof (ParameterDataType)).Cast<ParameterDataType>();
            foreach (ParameterDataType dataType in dataTypes)
            {
                if (String.Compare(dataType.ToString(), alternative, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return dataType;
                }
            }

            switch (paramtype)
            {
                case ParameterType.None:
                    return ParameterDataType.String;
                case ParameterType.Battery_Level:
                case ParameterType.Light_Level:
                case ParameterType.Signal_Strength:
                    return ParameterDataType.Level;
                case ParameterType.System_Power:
                case ParameterType.System_Online:
                case ParameterType.Docking_State:
                case ParameterType.Battery_Charging_State:
                    return ParameterDataType.Boolean;
                case ParameterType.Display_Usage:
                case ParameterType.Source_Usage:
                case ParameterType.Transport_Usage:
                case ParameterType.Power_Consumption:
                case ParameterType.Emissions:
                    return ParameterDataType.Decimal;
                case ParameterType.Lamp_Usage:
                case ParameterType.Temperature:
                    return ParameterDataType.Number;
                case ParameterType.Asset_Power:
                case ParameterType.Asset_Online:
                case ParameterType.Transport_State:
                case ParameterType.Source_State:
                case ParameterType.Security_State:
                case ParameterType.Hvac_State:
                case ParameterType.Dialer_State:
                    return ParameterDataType.Enumeration;
                default:
                    return ParameterDataType.String;
            }
        }
    }

    [Serializable]
    [XmlRoot("parameterValues")]
    public class ParameterValues: RmsSerializable
    {
        /// <summary>
        /// XmlElement on a list writes each value as a repeated parameterValue element directly
        /// under the root, with no wrapper element.
        /// </summary>
        [XmlElement("parameterValue")]
        public List<ParameterValue> Parametervalues { get; set; }

        public ParameterValues()
        {
            // Starts with an empty list so callers can add values straight away.
            Parametervalues = new List<ParameterValue>(0);
        }
    }

    [Serializable]
    [XmlRoot("parameters")]
    public class ParamUpdateResultValues
    {
        /// <summary>
        /// A public field rather than a property; each parameter element under the root becomes one
        /// result.
        /// </summary>
        [XmlElement("parameter")]
        public List<ParameterUpdateResult> ParameterResults;
    }

    [Serializable]
    [XmlRoot("parameterReset")]
    public class ParameterResetData
    {
        [XmlElement("assetId")]
        public string AssetId { get; set; }
        /// <summary>
        /// The property is named ClientKey but reads the assetClientKey element.
        /// </summary>
        [XmlElement("assetClientKey")]
        public string ClientKey { get; set; }
        [XmlElement("parameterKey")]
        public string ParameterKey { get; set; }
    }
}
