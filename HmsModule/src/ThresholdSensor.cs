/*
 * Adds threshold behaviour to a sensor: a boundary direction, a check-count limit and a poll. The
 * poll asks ThresholdComparator whether the current value crossed relative to LastValueToCross.
 * When it did, the poll reports the sensor to the StateProcessor. The check counter is raised and
 * cleared by IncCheckCount and ResetCheckCount and compared against the limit by CheckCountMet.
 */
using System;
using HmsModule;

namespace HmsModule
{
    public abstract class ThresholdSensor : SensorBase, IThresholdSensor
    {
        private SensorThresholdBoundary boundary = SensorThresholdBoundary.Both;
        private int checkCountLimit = -1;
        private int TotalChecks;
        public string Threshold { get; set; }

        public void SetBoundary(string value)
        {
            // The boundary is reset to Both first, so null or an unrecognised value yields Both;
            // names are compared case-insensitively.
            boundary = SensorThresholdBoundary.Both;

            if (value == null) return;

            if (value.ToUpper() == SensorThresholdBoundary.Under.ToString().ToUpper())
            {
                boundary = SensorThresholdBoundary.Under;
                return;
            }
            if (value.ToUpper() == SensorThresholdBoundary.Over.ToString().ToUpper())
            {
                boundary = SensorThresholdBoundary.Over;
            }
        }

        public SensorThresholdBoundary GetBoundary()
        {
            return boundary;
        }

        public bool CheckCountMet()
        {
            int limit = GetCheckCountLimit();
            // A limit of zero or below (default -1, or 0 after bad input) counts as always met.
            // Otherwise the count must equal the limit exactly, e.g. limit 3 is met after the
            // third IncCheckCount but not after a fourth.
            return limit <= 0 || (GetCheckCountLimit() == TotalChecks);
        }

        public void IncCheckCount()
        {
            TotalChecks++;
        }

        public void ResetCheckCount()
        {
            TotalChecks = 0;
        }

        public string Delta { get; set; }

        public void SetCheckCount(string value)
        {
            try
            {
                // Convert.ToInt32 turns null into 0, and non-numeric text falls into the catch,
                // which also sets 0.
                checkCountLimit = Convert.ToInt32(value);
            }
            catch (Exception)
            {
                checkCountLimit = 0;
            }
        }

        public int GetCheckCountLimit()
        {
            return checkCountLimit;
        }

        public virtual bool CheckNotificationNeeded()
        {
            object current = CurrentValue();
            object beforeValue = LastValueToCross;

            if (ThresholdComparator.CheckBoundary(this, beforeValue, current))
            {
                // A crossing makes the current value the new reference point.
                LastValueToCross = current;
                return true;
            }

            // With Both the reference follows every reading; with Over or Under it stays at the
            // value of the last crossing.
            if (GetBoundary() == SensorThresholdBoundary.Both)
                LastValueToCross = current;

            return false;
        }

        public override void Poll()
        {
            try
            {
                if (CheckNotificationNeeded())
                {
                    StateProcessor().UpdateParameter(this);
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged, not rethrown, so a failing read or update stops only this
                // poll.
                Logger.Error("Poll Error: " + e);
            }
        }
    }
}
