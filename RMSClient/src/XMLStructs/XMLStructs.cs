/*
 * Enumerations for parameter data types, threshold comparisons, parameter categories and value
 * operations used by the RMS XML structures. Each member carries an XmlEnum name, so XmlSerializer
 * writes and reads the upper-case text, not the C# member name.
 */
namespace RMSClient.XMLStructs
{
    using System.Xml.Serialization;
    using System;

  
    // ParameterDataType 
    public enum ParameterDataType
    {
        /// <summary>
        /// No explicit values are given, so members number in declaration order: Number = 0 through
        /// Decimal = 5, and Number is the default.
        /// </summary>
        [XmlEnum(Name = "NUMBER")]
        Number,
        [XmlEnum(Name = "STRING")]
        String,
        [XmlEnum(Name = "ENUMERATION")]
        Enumeration,
        [XmlEnum(Name = "LEVEL")]
        Level,
        [XmlEnum(Name = "BOOLEAN")]
        Boolean,
        [XmlEnum(Name = "DECIMAL")]
        Decimal,
    }

    // ParameterThreshold
    public enum ParameterThresholdCompareOperator
    {
        /// <summary>
        /// None is 0, so an unset field of this type serializes as "NONE".
        /// </summary>
        [XmlEnum(Name = "NONE")]
        None,
        [XmlEnum(Name = "LESS_THAN")]
        Less_Than,
        [XmlEnum(Name = "LESS_THAN_EQUAL_TO")]
        Less_Than_Equal_To,
        [XmlEnum(Name = "GREATER_THAN")]
        Greater_Than,
        [XmlEnum(Name = "GREATER_THAN_EQUAL_TO")]
        Greater_Than_Equal_To,
        [XmlEnum(Name = "EQUAL_TO")]
        Equal_To,
        [XmlEnum(Name = "NOT_EQUAL_TO")]
        Not_Equal_To,
        [XmlEnum(Name = "CONTAINS")]
        Contains,
        [XmlEnum(Name = "DOES_NOT_CONTAIN")]
        Does_Not_Contain,

    }

        // ParameterType
        public enum ParameterType
        {
            /// <summary>
            /// None is first and therefore the default, serialized as "NONE"; text outside these
            /// names fails deserialization.
            /// </summary>
            [XmlEnum(Name = "NONE")]
            None,
            [XmlEnum(Name = "DISPLAY_USAGE")]
            Display_Usage,
            [XmlEnum(Name = "ASSET_POWER")]
            Asset_Power,
            [XmlEnum(Name = "SYSTEM_POWER")]
            System_Power,
            [XmlEnum(Name = "SYSTEM_ONLINE")]
            System_Online,
            [XmlEnum(Name = "ASSET_ONLINE")]
            Asset_Online,
            [XmlEnum(Name = "LAMP_USAGE")]
            Lamp_Usage,
            [XmlEnum(Name = "SOURCE_USAGE")]
            Source_Usage,
            [XmlEnum(Name = "TRANSPORT_USAGE")]
            Transport_Usage,
            [XmlEnum(Name = "POWER_CONSUMPTION")]
            Power_Consumption,
            [XmlEnum(Name = "EMISSIONS")]
            Emissions,
            [XmlEnum(Name = "BATTERY_LEVEL")]
            Battery_Level,
            [XmlEnum(Name = "DOCKING_STATE")]
            Docking_State,
            [XmlEnum(Name = "TRANSPORT_STATE")]
            Transport_State,
            [XmlEnum(Name = "SOURCE_STATE")]
            Source_State,
            [XmlEnum(Name = "TEMPERATURE")]
            Temperature,
            [XmlEnum(Name = "SECURITY_STATE")]
            Security_State,
            [XmlEnum(Name = "LIGHT_LEVEL")]
            Light_Level,
            [XmlEnum(Name = "SIGNAL_STRENGTH")]
            Signal_Strength,
            [XmlEnum(Name = "HVAC_STATE")]
            Hvac_State,
            [XmlEnum(Name = "DIALER_STATE")]
            Dialer_State,
            [XmlEnum(Name = "BATTERY_CHARGING_STATE")]
            Battery_Charging_State,
        }

        /// <summary>
        /// SetValue is 0, so an unset operator serializes as "SET_VALUE".
        /// </summary>
        public enum ParameterValueOperator
        {
            [XmlEnum(Name = "SET_VALUE")]
            SetValue,
            [XmlEnum(Name = "INCREMENT_VALUE")]
            Increment_Value,
            [XmlEnum(Name = "DECREMENT_VALUE")]
            Decrement_Value,
            /// <summary>
            /// The serialized text is "MULTIPLY_VALUE" even though the member is named
            /// Multiple_Value; only the XmlEnum name appears in the XML.
            /// </summary>
            [XmlEnum(Name = "MULTIPLY_VALUE")]
            Multiple_Value,
            [XmlEnum(Name = "DIVIDE_VALUE")]
            Divide_Value,
            [XmlEnum(Name = "RESET_VALUE")]
            Reset_Value,
        }
}
