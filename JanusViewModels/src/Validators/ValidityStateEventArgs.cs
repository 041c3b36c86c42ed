/*
 * Event data reporting how many inputs were checked and how many passed. Both counts are fixed at
 * construction and AllInputsAreValid compares them, so zero valid out of zero counts as all valid.
 */
using System;

namespace JanusViewModels.Validators
{
    public class ValidityStateEventArgs : EventArgs
    {
        #region Construction

        public ValidityStateEventArgs(int totalInputCount, int validCount)
        {
            TotalInputCount = totalInputCount;
            ValidCount = validCount;
        }

        #endregion

        #region Properties

        public bool AllInputsAreValid
        {
            get
            {
                return ValidCount == TotalInputCount;
            }
        }

        public int TotalInputCount { get; private set;}

        public int ValidCount { get; private set; }

        #endregion
    }
}
