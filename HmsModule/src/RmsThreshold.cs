/*
 * Holds one threshold's settings as strings, filled by attribute name from configuration, and
 * converts them into an RMS Threshold entry.
 */
using System;
using RMSClient.XMLStructs;

namespace HmsModule
{
    public class RmsThreshold
    {
        public string Name { get; set; }
        public string Operator { get; set; }
        public string StatusType { get; set; }
        public string Value { get; set; }
        public string NotifyOnTrip { get; set; }
        public string NotifyOnRestore { get; set; }
        public string Enabled { get; set; }

        public Threshold GenerateParameterThresholds()
        {
            var result = new Threshold();
            
            ParameterThresholdCompareOperator newOper;
            // The operator is parsed case-insensitively; a null or unknown operator makes the
            // whole threshold null, so callers skip it.
            if (Enum.TryParse(Operator, true, out newOper))
                result.CompareOperator = newOper;
            else
                return null;

            // The remaining strings are copied unchecked; delay is always off, with Delayed
            // "false" and DelayInterval "0".
            result.StatusTypeKey = StatusType;
            result.Value = Value;
            result.Name = Name;
            result.Enabled = Enabled;
            result.NotifyOnRestore = NotifyOnRestore;
            result.NotifyOnTrip = NotifyOnTrip;
            result.Delayed = "false";
            result.DelayInterval = "0";
            return result;
        }
    }
}
