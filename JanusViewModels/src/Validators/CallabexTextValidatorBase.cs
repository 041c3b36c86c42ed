using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JanusViewModels.Validators
{
    /// <summary>
    /// Validates a group of text boxes: keys that are neither valid keys nor valid platform key codes are swallowed,
    /// and when a box loses focus or its text changes, every box of the group is checked, shows its glyph with the
    /// valid or invalid tool tip, and ValidityStateChanged reports how many are valid.
    /// </summary>
    public abstract class CallabexTextValidatorBase
    {
        private readonly List<ICallabexTextBox> textBoxes = new List<ICallabexTextBox>();

        public event EventHandler<ValidityStateEventArgs> ValidityStateChanged;

        public void Add(ICallabexTextBox[] boxes)
        {
            foreach (var textBox in boxes)
            {
                textBoxes.Add(textBox);
                textBox.KeyDown += TextBoxKeyDown;
                textBox.LostFocus += (sender, e) => Validate();
                textBox.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "LatestText")
                    {
                        Validate();
                    }
                };
            }
        }

        protected abstract string GetInvalidToolTip();

        protected abstract IList<Key> GetValidKeys();

        protected abstract string GetValidToolTip();

        protected abstract bool IsPlatformKeyCodeValid(int platformKeyCode);

        protected abstract bool IsTextValid(ICallabexTextBox textBox);

        private void TextBoxKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = !GetValidKeys().Contains(e.Key) && !IsPlatformKeyCodeValid(KeyInterop.VirtualKeyFromKey(e.Key));
        }

        private void Validate()
        {
            int validCount = 0;
            foreach (var textBox in textBoxes)
            {
                bool valid = IsTextValid(textBox);
                textBox.GlyphToolTip = valid ? GetValidToolTip() : GetInvalidToolTip();
                textBox.ShowGlyph = true;
                validCount += valid ? 1 : 0;
            }
            if (ValidityStateChanged != null)
            {
                ValidityStateChanged(this, new ValidityStateEventArgs(textBoxes.Count, validCount));
            }
        }
    }
}
