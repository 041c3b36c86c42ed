/*
 * Decides whether a threshold sensor's new reading should be reported. Over and Under sensors need
 * the value at or beyond the threshold and, when a previous value exists, a change of at least the
 * delta. Both sensors only need the change from the last value. A delta is a number or text ending
 * in "%" for a relative change. Passing readings go through the sensor's check counter and return
 * true only when the count is met. Any object is parsed as a number through its invariant-culture
 * string form.
 */
using System;
using System.Globalization;

namespace HmsModule
{
    public static class ThresholdComparator
    {
        /// <summary>
        /// A null sensor never reports. Any boundary other than Both takes the one-sided path.
        /// </summary>
        public static bool CheckBoundary(ThresholdSensor sensor, object lastValue, object currentValue)
        {
            if (sensor == null)
            {
                return false;
            }
            if (sensor.GetBoundary() != SensorThresholdBoundary.Both)
            {
                return CompareUnderOver(sensor, lastValue, currentValue);
            }
            return CompareBoth(sensor.Delta, lastValue, currentValue, sensor);
        }

        /// <summary>
        /// Example: Over with threshold 50 passes 55 (and 50 itself) on to the crossing check, but
        /// 45 returns false. A non-numeric threshold or reading also returns false.
        /// </summary>
        private static bool CompareUnderOver(ThresholdSensor sensor, object lastValue, object currentValue)
        {
            double dThreshold = 0;
            SensorThresholdBoundary boundary = sensor.GetBoundary();
            if (IsNumeric(sensor.Threshold, out dThreshold))
            {
                double value = 0;
                if (IsNumeric(currentValue, out value))
                {
                    if (((boundary == SensorThresholdBoundary.Over) && (value >= dThreshold)) ||
                        ((boundary == SensorThresholdBoundary.Under) && (value <= dThreshold)))
                    {
                        return CrossUnderOverThreshold(sensor, lastValue, value);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// An empty last value means this is the first reading, which is counted without any delta
        /// test.
        /// </summary>
        private static bool CrossUnderOverThreshold(ThresholdSensor sensor, object lastValue, double currentNumber)
        {
            if (IsEmpty(lastValue))
            {
                return CrossUnderOverThresholdFirst(sensor, currentNumber);
            }
            return CrossUnderOverThresholdAgain(sensor, lastValue, currentNumber);
        }

        /// <summary>
        /// Example: last 50, current 60. A delta of "5" compares a plain difference of 10 and is
        /// counted. A delta of "10%" compares 100 - 50/60*100 = 16.67 and is counted too. An empty
        /// delta counts every reading beyond the threshold, and a non-numeric last value returns
        /// false.
        /// </summary>
        private static bool CrossUnderOverThresholdAgain(ThresholdSensor sensor, object lastValue, double currentNumber)
        {
            double dLastValue = 0;

            if (IsNumeric(lastValue, out dLastValue))
            {
                double diff = DiffBetween(currentNumber, dLastValue);

                object deltaValue = sensor.Delta;
                if (IsEmpty(deltaValue))
                {
                    return ExceededCheckLimit(sensor, currentNumber);
                }
                if (ContainsPercentage(ref deltaValue))
                {
                    diff = PercentDiffBetween(currentNumber, dLastValue);
                }

                double delta = 0;
                if (IsNumeric(deltaValue, out delta))
                {
                    if (MoreThanOrEqualTo(diff, delta))
                    {
                        return ExceededCheckLimit(sensor, currentNumber);
                    }
                }
            }
            return false;
        }

        private static bool CrossUnderOverThresholdFirst(ThresholdSensor sensor, object currentValue)
        {
            return ExceededCheckLimit(sensor, currentValue);
        }

        /// <summary>
        /// A null sensor returns true with no counting; that case is reached when CompareBoth is
        /// called without a sensor. The value is stored as LastValueToCross even when the count is
        /// not yet met.
        /// </summary>
        private static bool ExceededCheckLimit(ThresholdSensor sensor, object currentValue)
        {
            if (sensor == null)
            {
                return true;
            }
            sensor.LastValueToCross = currentValue;
            sensor.IncCheckCount();
            if (sensor.CheckCountMet())
            {
                sensor.ResetCheckCount();
                return true;
            }
            return false;
        }

        /// <summary>
        /// A number is never empty. A string is empty only when null or "". Any other non-numeric
        /// object, such as a bool, counts as empty.
        /// </summary>
        public static bool IsEmpty(object value)
        {
            if (value == null) return true;

            if (IsNumber(value)) return false;

            var valueAsString = value as string;

            return (valueAsString == null || string.IsNullOrEmpty(valueAsString));
        }

        /// <summary>
        /// Both delta and the threshold are expected to be numeric.
        /// Value can be a string
        /// LastValue can be null
        /// </summary>
        /// <param name="delta">The higher the number the greater the delta needed to trigger an in progress state</param>
        /// <param name="lastValue">A numeric representation of the last value, may be null</param>
        /// <param name="currentValue">The value we want to check</param>
        public static bool CompareBoth(object delta, object lastValue, object currentValue, ThresholdSensor sensor = null)
        {
            // An empty delta reports any non-empty reading without touching the check counter.
            if (currentValue == null)
            {
                return false;
            }

            if (IsEmpty(delta)) // Give us a threshold
            {
                return !IsEmpty(currentValue);
            }

            double lastNumber = 0;

            // A last value that is not numeric is treated as a first reading, which reports
            // whenever the current value is numeric.
            if (IsNumeric(lastValue, out lastNumber)) // We are not good if it's not a number
            {
                double currentNumber = 0;

                if (IsNumeric(currentValue, out currentNumber))
                {
                    if (IsEmpty(delta)) // We got a number for the value and no delta setting, we are ok
                    {
                        return true;
                    }
                    double dDelta = 0; // the difference between the values must be at least this

                    bool isPercent = ContainsPercentage(ref delta);

                    if(IsNumeric(delta,out dDelta))
                    {
                        // No point in checking 0
                        if(dDelta.Equals(0.0))
                        {
                            return false;
                        }
                        
                        double checkValue = 0;
                        if (isPercent)
                        {
                            checkValue = PercentDiffBetween(currentNumber, lastNumber);
                        }
                        else
                        {
                            checkValue = DiffBetween(currentNumber, lastNumber);
                        }

                        // Example: delta 2, last 10, current 11.5 gives a difference of 1.5, which
                        // is below 2, so the method returns false.
                        if (MoreThanOrEqualTo(checkValue, dDelta))
                        {
                            return ExceededCheckLimit(sensor, currentNumber);
                        }
                    }
                }
            }
            else
            {
                return IsNumber(currentValue);
            }
            return false;
        }

        /// <summary>
        /// Divides the smaller value by the larger, so the result does not depend on direction.
        /// Example: 80 and 100 give 100 - 80 = 20 either way, and a last value of 0 against 5 gives
        /// 100.
        /// </summary>
        private static double PercentDiffBetween(double currentNumber, double lastNumber)
        {
            double percentDiff;
            if (lastNumber < currentNumber)
            {
                percentDiff = lastNumber/currentNumber*100;
            }
            else
            {
                percentDiff = currentNumber/lastNumber*100;
            }
            percentDiff = 100 - percentDiff;
            return percentDiff;
        }

        /// <summary>
        /// Reports whether the text ends in "%" and strips every "%" from the caller's delta
        /// through ref. Callers check IsEmpty first, so the string is never "" here.
        /// </summary>
        private static bool ContainsPercentage(ref object delta)
        {
            
            if(delta is string)
            {
                string tmp = (string)delta;
                var ret = (tmp.Substring(tmp.Length - 1, 1) == "%");
                delta = tmp.Replace("%", "");
                return ret;
            }
            return false;
        }

        /// <summary>
        /// Absolute difference. For example, 7 and 10 give 3 in either order.
        /// </summary>
        private static double DiffBetween(double currentNumber, double lastNumber)
        {
            double diff;
            if (lastNumber > currentNumber)
            {
                diff = lastNumber - currentNumber;
            }
            else
            {
                diff = currentNumber - lastNumber;
            }
            return diff;
        }

        /// <summary>
        /// Example: 4.99995 against 5 differs by 0.00005, so it is counted as reaching the delta.
        /// </summary>
        private static bool MoreThanOrEqualTo(double value, double delta)
        {
            // Safeguard against floating point imprecision, using 0.0001 in place of zero
            double difference = Math.Abs(value - delta);
            if (value > delta)
            {
                return true;
            }
            return (difference <= 0.0001);
        }
        
        public static bool IsNumber(object value)
        {
            double number = 0;
            return IsNumeric(value, out number);
        }

        // See http://msdn.microsoft.com/en-us/library/wcanhcb7.aspx
        private static bool IsNumeric(object expression, out double number)
        {
			number = 0;
            if (expression == null)
                return false;

            return Double.TryParse(Convert.ToString(expression, CultureInfo.InvariantCulture),
                NumberStyles.Any, NumberFormatInfo.InvariantInfo, out number);
        }
    }
}
