/*
 * Builds RMS Parameters lists from the monitors' sensors. GeneratePlayerParameters walks every
 * monitor that is not auto-populated, gives each sensor a key from its name plus a running
 * counter, and converts its thresholds. GetAssetPowerParam builds a power parameter from an
 * optional state sensor, plus an online parameter with an Offline trip. The online parameter's
 * type and status key depend on whether this is the main controller. GenerateDisplayParameters
 * takes the display monitor at a fixed index, asks the device driver for its inputs, and adds
 * input, usage and power parameters.
 */
using System;
using System.Collections.Generic;
using HmsModule;
using Unity;

using RMSClient;
using RMSClient.XMLStructs;
using HealthMonitoringService.Properties;
using log4net;

namespace HmsModule
{
    public static class ParameterGenerator
    {
        public static Parameters GeneratePlayerParameters(IUnityContainer container)
        {
            var result = new Parameters();

            var controller = container.Resolve<SensorGridController>();

            // The counter runs across all monitors without resetting, e.g. two sensors named "CPU
            // Temp" get keys "CPU.Temp.0" and "CPU.Temp.1".
            int keyint = 0;
            foreach (var monitor in controller.Monitors)
            {
                if (monitor.AutoPopulated())
                    continue;
                foreach (var sensor in monitor.SensorGroup.Sensors)
                {
                    // The key is written back onto the sensor itself before GetNewParameter copies
                    // it.
                    sensor.RmsKey = GetNewKey(keyint, sensor.RmsName);

                    var param = GetNewParameter(sensor);

                    // The data type depends on both the parsed parameter type and the sensor's raw
                    // type string.
                    param.DataType = RmsParamConverter.GetDataType(param.ParameterType, sensor.RmsParamType);

                    // The counter advances even when the sensor has no name and its key is empty.
                    keyint++;
                    param.ParameterList = new List<Threshold>(0);
                    foreach (var rmsThresh in sensor.RmsThresholds)
                    {
                        var newthreshold = rmsThresh.GenerateParameterThresholds();
                        // Thresholds whose operator string does not parse come back null and are
                        // left out.
                        if (newthreshold != null)
                            param.ParameterList.Add(newthreshold);
                    }

                    result.ParameterList.Add(param);
                }
            }

            return result;
        }

        private static Parameter GetNewParameter(IRmsSensorParam sensor)
        {
            var newparam = new Parameter
                {
                    ParameterType = GetUnitType(sensor.RmsParamType),
                    Key = sensor.RmsKey,
                    Name = sensor.RmsName,
                    StockParameter = "false",
                    AllowReset = "false",
                    Description = sensor.Description,
                    Units = sensor.RmsUnit
                };
            return newparam;
        }

        private static string GetNewKey(int keyint, string rmsName)
        {
            if (string.IsNullOrEmpty(rmsName))
                return string.Empty;

            // Spaces become dots, e.g. "Fan Speed" with counter 3 gives "Fan.Speed.3".
            return rmsName.Replace(' ', '.') + "." + keyint;
        }

        /// <summary>
        /// Enum.TryParse also accepts numeric strings, including numbers that name no member.
        /// </summary>
        private static RMSClient.XMLStructs.ParameterType GetUnitType(string rmsUnit)
        {
            RMSClient.XMLStructs.ParameterType param;
            // Case-insensitive parse; unknown or empty types fall back to None.
            if (Enum.TryParse(rmsUnit, true, out param))
                return param;
            return ParameterType.None;
        }

        public static Parameters GetAssetPowerParam(IUnityContainer container, IRmsSensorParam stateSource, bool isMaincontroller)
        {
            var result = new Parameters();
            var Logger = container.Resolve<ILog>();

            // Without a state sensor the power is reported as ON. Otherwise the sensor's current
            // value string is used as-is, unchecked against the OFF|ON enumeration.
            var powerStatus = "ON";

            if (stateSource != null)
            {
                powerStatus = stateSource.CurrentValue().ToString();
            }

            var powerParam = new Parameter
                {
                    StockParameter = "false",
                    DataType = ParameterDataType.Enumeration,
                    ParameterType = ParameterType.Asset_Power,
                    Enumeration = "OFF|ON",
                    Value = powerStatus,
                    Key = "ASSET.POWER",
                    Description = "Asset Power",
                    Name = "Power Status"
                };

            result.ParameterList.Add(powerParam);

            // The main controller reports System_Online and other assets report Asset_Online;
            // powerParam is reused for this second parameter.
            if (isMaincontroller)
            {
                powerParam = new Parameter
                        {
                            StockParameter = "false",
                            DataType = ParameterDataType.Enumeration,
                            ParameterType = ParameterType.System_Online,
                            Enumeration = "Offline|Online",
                            Value = "Online",
                            Key = "SYSTEM.ONLINE",
                            Description = "Current System Online or Offline State",
                            Name = "System Online"
                        };
            }
            else
            {
                powerParam = new Parameter
                    {
                        StockParameter = "false",
                        DataType = ParameterDataType.Enumeration,
                        ParameterType = ParameterType.Asset_Online,
                        Enumeration = "Offline|Online",
                        Value = "Online",
                        Key = "ASSET.ONLINE",
                        Description = "Current Asset Online or Offline State",
                        Name = "Online Status"
                    };
            }
            {
                // A trip on the main controller raises ROOM_COMMUNICATION_ERROR, and on any other
                // asset MAINTENANCE.
                var basestatustrip = "ROOM_COMMUNICATION_ERROR";
                if (!isMaincontroller)
                {
                    basestatustrip = "MAINTENANCE";
                }
                
                // Trips immediately, with no delay, when the value equals "Offline", and notifies
                // on both trip and restore; the parameter itself is always created with value
                // "Online".
                var playerOfflineStatus = new Threshold
                        {
                            Name = "Offline",
                            Enabled = "true",
                            CompareOperator = ParameterThresholdCompareOperator.Equal_To,
                            Value = "Offline",
                            StatusTypeKey = basestatustrip,
                            Delayed = "false",
                            DelayInterval = string.Empty,
                            NotifyOnTrip = "true",
                            NotifyOnRestore = "true"
                        };

                powerParam.ParameterList = new List<Threshold>(0) {playerOfflineStatus};

                result.ParameterList.Add(powerParam);
                // The result always holds exactly two parameters: power first, then online.
                return result;
            }
        }

        public static Parameters GenerateDisplayParameters(IUnityContainer container, string displayType)
        {
            var result = new Parameters();
            
            var controller = container.Resolve<SensorGridController>();
            // The third monitor is taken as the display monitor; as yields null if it is another
            // type.
            var dismon = controller.Monitors[2] as DisplayMonitor;
            
            // A reply such as "SourceSelect.setInput-HDMI1;SourceSelect.setInput-VGA;" becomes
            // "HDMI1|VGA|Unknown" after the replacements and the appended "Unknown". An empty
            // reply gives just "Unknown".
            var inputDiscovered = WebRequestHelper.GetUrl(Settings.Default.DeviceDriverHttp + "command?inputs", string.Empty);
            if (inputDiscovered != string.Empty)
            {
                inputDiscovered = inputDiscovered.Replace(';', '|');
                inputDiscovered = inputDiscovered.Replace("SourceSelect.setInput-", string.Empty);
            }
            inputDiscovered += "Unknown";
            
            AddParamToResults(result, dismon, "Input", ParameterType.Source_State, ParameterDataType.Enumeration, inputDiscovered);
                        
            var newType = ParameterType.Display_Usage;
            if (displayType.SameString("VIDEO PROJECTOR"))
            {
                // Projectors report lamp usage instead of display usage.
                newType = ParameterType.Lamp_Usage;
            }
            AddParamToResults(result, dismon, "Usage", newType, ParameterDataType.Number, string.Empty);

            // If no Power sensor is found, the null reaches GetAssetPowerParam, which then reports
            // ON.
            var powerSensor = GetSensorFromMonitor(dismon, "Power");

            // The display is not the main controller, so its online parameter is Asset_Online with
            // a MAINTENANCE trip.
            result.ParameterList.AddRange(GetAssetPowerParam(container, powerSensor, false).ParameterList);

            return result;
        }

        /// <summary>
        /// Reads the sensor's current value at once; when the sensor is missing, nothing is added
        /// and null is returned.
        /// </summary>
        private static Parameter AddParamToResults(Parameters result, DisplayMonitor monitor, string id)
        {
            var sens = GetSensorFromMonitor(monitor, id);
            if(sens != null)
            {
                var param = GetNewParameter(sens);
                param.Value = GetSensorValue(sens);
                result.ParameterList.Add(param);
                return param;
            }
            return null;
        }
        /// <summary>
        /// Overrides the type, data type and enumeration and gives no thresholds; does nothing if
        /// the sensor was not found.
        /// </summary>
        private static void AddParamToResults(Parameters result, DisplayMonitor monitor, string id, ParameterType newType, ParameterDataType datatype, string enumeration)
        {
            var param = AddParamToResults(result, monitor, id);

            if (param != null)
            {
                param.ParameterType = newType;
                param.DataType = datatype;
                param.Enumeration = enumeration;
                param.ParameterList = new List<Threshold>(0);
            }
        }        
        
        private static IRmsSensorParam GetSensorFromMonitor(DisplayMonitor monitor, string id)
        {
            return monitor.SensorGroup.FindSensor(id);
        }
        
        private static string GetSensorValue(IRmsSensorParam sens)
        {
            var result = string.Empty;
            if (sens != null)
            {
                result = sens.CurrentValue().ToString();
            }

            return result;
        }
    }
}
