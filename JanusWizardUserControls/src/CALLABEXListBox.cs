/*
 * Keyboard and left-mouse input can be switched off separately, both on the list and on each item
 * container. When a flag is off, key down/up or left-button down/up events are marked handled and
 * the base ListBox handling is skipped. Setting either flag pushes both values onto existing
 * containers through UpdateItems, and containers created later take them in
 * GetContainerForItemOverride.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using JanusWizardUserControls;

namespace JanusWizardUserControls
{
    public class CALLABEXListBox : ListBox
    {
        /// <summary>
        /// Each flag applies to the list itself and is copied onto every CALLABEXListBoxItem
        /// container.
        /// </summary>
        private bool keysEnabled;
        private bool mouseEnabled;

        /// <summary>
        /// Both flags start true, so the control acts like a plain ListBox until a caller turns
        /// input off; UpdateItems also runs here but finds no items yet.
        /// </summary>
        public CALLABEXListBox()
        {
            KeysEnabled = true;
            MouseEnabled = true;
        }

        public bool KeysEnabled
        {
            get
            {
                return keysEnabled;
            }
            set
            {
                keysEnabled = value;
                // Re-applies the flags to containers already created, which would otherwise keep
                // their old values.
                UpdateItems();
            }
        }

        public bool MouseEnabled
        {
            get
            {
                return mouseEnabled;
            }
            set
            {
                mouseEnabled = value;
                UpdateItems();
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Always creating CALLABEXListBoxItem is what lets per-item blocking work even when
            // Items holds plain data objects.
            var item = new CALLABEXListBoxItem();
            // The container style is copied only when one is set.
            if (ItemContainerStyle != null)
                item.Style = ItemContainerStyle;
            item.KeysEnabled = KeysEnabled;
            item.MouseEnabled = MouseEnabled;
            return item;
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Entries that are already CALLABEXListBoxItem objects are used directly as their own
            // containers, without wrapping.
            return (item is CALLABEXListBoxItem);
        }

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

        /// <summary>
        /// With keys off, the event is marked handled, so ListBox keyboard handling such as
        /// arrow-key navigation does not run for it.
        /// </summary>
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

        /// <summary>
        /// Same rule as CheckKeysEnabled, applied to left-button down and up.
        /// </summary>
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

        private void UpdateItems()
        {
            // Entries placed directly in Items and generated containers that already exist are
            // both updated. Containers created later take the flags in GetContainerForItemOverride.
            foreach (object entry in Items)
            {
                // ContainerFromItem returns null for entries whose container is not generated yet,
                // such as virtualized ones; they are skipped and get the flags when their
                // container is created.
                var item = (entry as CALLABEXListBoxItem)
                    ?? (ItemContainerGenerator.ContainerFromItem(entry) as CALLABEXListBoxItem);
                if (item == null)
                    continue;
                item.KeysEnabled = KeysEnabled;
                item.MouseEnabled = MouseEnabled;
            }
        }
    }
}
