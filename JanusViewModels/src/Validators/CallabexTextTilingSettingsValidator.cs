/*
 * Validates four linked text boxes that hold tiling margins as two pairs, left/right and
 * top/bottom, where each pair must satisfy -0.5 ≤ first ≤ second ≤ 0.5. The constructor keeps the
 * boxes and hands all four to the base class through Add. Key filtering combines the Key list from
 * GetValidKeys with three platform key codes, so the accepted keys are digits, a decimal point,
 * signs and editing keys. Each IsTextValid call recomputes both pair flags from the boxes'
 * LatestText. Callers read LeftRightValid and TopBottomValid afterwards, because the method itself
 * always reports success.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace JanusViewModels.Validators
{
    public class CallabexTextTilingSettingsValidator : CallabexTextValidatorBase
    {
        #region Private vars

        private readonly ICallabexTextBox bottomEdit;
        private readonly ICallabexTextBox leftEdit;
        private bool leftRightValid;
        private readonly ICallabexTextBox rightEdit;
        private bool topBottomValid;
        private readonly ICallabexTextBox topEdit;

        #endregion

        #region Construction

        public CallabexTextTilingSettingsValidator(ICallabexTextBox leftEdit, ICallabexTextBox topEdit,
            ICallabexTextBox rightEdit, ICallabexTextBox bottomEdit)
        {
            this.leftEdit = leftEdit;
            this.topEdit = topEdit;
            this.rightEdit = rightEdit;
            this.bottomEdit = bottomEdit;

            // Registers all four boxes with the base validator as one group.
            Add(new ICallabexTextBox[] { leftEdit, topEdit, rightEdit, bottomEdit });
        }

        #endregion

        #region Properties

        public ICallabexTextBox BottomEdit
        {
            get
            {
                return bottomEdit;
            }
        }

        public ICallabexTextBox LeftEdit
        {
            get
            {
                return leftEdit;
            }
        }

        /// <summary>
        /// is the left to right range valid? Updated AFTER call to IsTextValid()
        /// </summary>
        public bool LeftRightValid
        {
            get
            {
                return leftRightValid;
            }
        }

        public ICallabexTextBox RightEdit
        {
            get
            {
                return rightEdit;
            }
        }

        /// <summary>
        /// is the top to bottom range valid? Updated AFTER call to IsTextValid()
        /// </summary>
        public bool TopBottomValid
        {
            get
            {
                return topBottomValid;
            }
        }

        public ICallabexTextBox TopEdit
        {
            get
            {
                return topEdit;
            }
        }

        #endregion

        #region Protected methods

        protected override string GetInvalidToolTip()
        {
            return "An invalid Tiling setting has been entered";
        }

        /// <summary>
        /// Builds a new list on each call: top-row and numeric-keypad digits, the keypad decimal
        /// point, plus and minus for signed values, and Delete, Back and Tab for editing and moving
        /// focus.
        /// </summary>
        protected override IList<Key> GetValidKeys()
        {
            var validKeys = new List<Key>();

            validKeys.Add(Key.D0);
            validKeys.Add(Key.D1);
            validKeys.Add(Key.D2);
            validKeys.Add(Key.D3);
            validKeys.Add(Key.D4);
            validKeys.Add(Key.D5);
            validKeys.Add(Key.D6);
            validKeys.Add(Key.D7);
            validKeys.Add(Key.D8);
            validKeys.Add(Key.D9);

            validKeys.Add(Key.NumPad0);
            validKeys.Add(Key.NumPad1);
            validKeys.Add(Key.NumPad2);
            validKeys.Add(Key.NumPad3);
            validKeys.Add(Key.NumPad4);
            validKeys.Add(Key.NumPad5);
            validKeys.Add(Key.NumPad6);
            validKeys.Add(Key.NumPad7);
            validKeys.Add(Key.NumPad8);
            validKeys.Add(Key.NumPad9);
            validKeys.Add(Key.Decimal);
            validKeys.Add(Key.Delete);
            validKeys.Add(Key.Back);
            validKeys.Add(Key.Tab);
            validKeys.Add(Key.Subtract);
            validKeys.Add(Key.Add);

            return validKeys;
        }

        protected override string GetValidToolTip()
        {
            return "A valid Tiling setting has been entered";
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Inclusive on both ends; if lower exceeds upper, no value passes.
        /// </summary>
        private static bool IsInRange(double lower, double upper, double value)
        {
            return value >= lower && value <= upper;
        }

        /// <summary>
        /// Accepts the raw platform codes that equal the hash codes of the VirtualKeys period,
        /// minus and plus members, which the Key list alone does not include.
        /// </summary>
        protected override bool IsPlatformKeyCodeValid(int platformKeyCode)
        {
            return platformKeyCode == VirtualKeys.OEMPeriod.GetHashCode() ||
                    platformKeyCode == VirtualKeys.OEMMinus.GetHashCode() ||
                    platformKeyCode == VirtualKeys.OEMPlus.GetHashCode();
        }

        /// <summary>
        /// IsPlatformValid returned true; so a text box was succesfully converted to a (platformed) ICallabexTextBox
        /// so our job here is just to verify the text entered is within range
        /// </summary>
        /// <param name="textBox"></param>
        /// <returns>always returns true as we want the paired values to update both TextBoxes</returns>
        protected override bool IsTextValid(ICallabexTextBox textBox)
        {
            // Each flag is reset before its check, so a parse failure or an out-of-range value
            // leaves the pair marked invalid instead of keeping a stale result.
            leftRightValid = false;
            double leftValue;
            double rightValue;
            // Both bounds together mean -0.5 ≤ left ≤ right ≤ 0.5. For example, left -0.2 with
            // right 0.3 passes, while left 0.4 with right 0.1 fails because left exceeds right.
            // double.TryParse uses the current culture.
            if (double.TryParse(LeftEdit.LatestText, out leftValue) && double.TryParse(RightEdit.LatestText, out rightValue) &&
                     IsInRange(-0.5, rightValue, leftValue) && IsInRange(leftValue, 0.5, rightValue))
            {
                leftRightValid = true;
            }
            
            topBottomValid = false;
            double topValue;
            double bottomValue;
            // Same rule with bottom as the lower value, -0.5 ≤ bottom ≤ top ≤ 0.5, so top 0.25
            // with bottom -0.25 passes and top -0.1 with bottom 0.1 fails.
            if (double.TryParse(TopEdit.LatestText, out topValue) && double.TryParse(BottomEdit.LatestText, out bottomValue) &&
                     IsInRange(bottomValue, 0.5, topValue) && IsInRange(-0.5, topValue, bottomValue))
            {
                topBottomValid = true;
            }

            // always return true because we want these 2 fields to be valid if either one is valid.
            return true;
        }

        #endregion
    }
}
