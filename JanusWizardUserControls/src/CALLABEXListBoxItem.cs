/*
 * A ListBoxItem that ignores key and left-button events while the matching flag is off, marking
 * them handled so the base ListBoxItem handling, including selecting on click, does not run. Both
 * flags are plain auto properties that default to false, so an item built outside CALLABEXListBox
 * ignores that input until they are set.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using JanusWizardUserControls;

namespace JanusWizardUserControls
{
    public class CALLABEXListBoxItem : ListBoxItem
    {
        /// <summary>
        /// CALLABEXListBox assigns both flags when it creates or updates a container.
        /// </summary>
        public bool KeysEnabled { get; set; }
        public bool MouseEnabled { get; set; }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            CheckKeysEnabled(e, true);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            CheckKeysEnabled(e, false);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            CheckMouseEnabled(e, true);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            CheckMouseEnabled(e, false);
        }

        private void CheckKeysEnabled(KeyEventArgs e, bool keyDown)
        {
            if (KeysEnabled)
            {
                if (keyDown)
                    base.OnKeyDown(e);
                else
                    base.OnKeyUp(e);
            }
            else
                e.Handled = true;
        }

        private void CheckMouseEnabled(MouseButtonEventArgs e, bool buttonDown)
        {
            if (MouseEnabled)
            {
                if (buttonDown)
                    base.OnMouseLeftButtonDown(e);
                else
                    base.OnMouseLeftButtonUp(e);
            }
            else
                e.Handled = true;
        }
    }
}
