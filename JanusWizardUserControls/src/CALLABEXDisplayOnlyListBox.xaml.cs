using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace JanusWizardUserControls
{
    /// <summary>
    /// This control mimics the standard WPF ListBox control, except that
    /// the items are display-only and cannot be selected using the mouse
    /// or hovered over to view a tooltip window.
    /// Also, it has the same, Items and SelectedText properties that the
    /// CALLABEXSupportedFormatsListBox has so that it can be swapped out with
    /// that control in CreateMDFFile3 and CreateMDFFile4.
    /// </summary>
    public partial class CALLABEXDisplayOnlyListBox : UserControl
    {
        /// <summary>
        /// Items keeps the display order, and each entry gets one Border wrapping one TextBlock
        /// whose text comes from the entry's ToString().
        /// </summary>
        private readonly ObservableCollection<object> items = new ObservableCollection<object>();
        /// <summary>
        /// True while the Items setter copies entries in, so the change handler skips rebuilding
        /// after every single add.
        /// </summary>
        private bool updating;
        private string selectedText;

        public CALLABEXDisplayOnlyListBox()
        {
            InitializeComponent();

            // NaN lets the border size itself to its content instead of taking a fixed width or
            // height.
            ListBorder.Width = Double.NaN;
            ListBorder.Height = Double.NaN;

            items.CollectionChanged += items_CollectionChanged;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // We call this again here to make sure the labels are up to date.
            UpdateLabelFontSizes();
            return base.ArrangeOverride(finalSize);
        }

        public ObservableCollection<object> Items
        {
            get { return items; }
            set
            {
                // All of these updates to the list box at once would cause it
                // to flicker, so we clear the control and let it be updated
                // through it's event-handler after they are all added.
                updating = true;
                // The finally block clears the flag and rebuilds once even if copying fails
                // partway, so the panel matches whatever entries were added.
                try
                {
                    // The given collection is copied into the existing one instead of replacing
                    // it, so the CollectionChanged subscription made in the constructor stays
                    // attached. A null value throws when the loop starts, after the list has
                    // already been cleared.
                    items.Clear();
                    foreach (object item in value)
                    {
                        items.Add(item);
                    }
                }
                finally
                {
                    updating = false;
                    ClearLabels();
                    // Rebuilt labels take on no selection colouring, because UpdateSelectedItem
                    // only runs when SelectedText changes.
                    AddLabels();
                }
            }
        }

        public string SelectedText
        {
            get { return selectedText; }
            set
            {
                // Assigning the same text again does nothing, so it will not repaint labels that
                // were rebuilt since the last change.
                if (value != selectedText)
                {
                    selectedText = value;
                    UpdateSelectedItem();
                }
            }
        }

        /// <summary>
        /// Clears the labels so the control can be reused without creating a new one
        /// to save space.
        /// </summary>
        public void Clear()
        {
            // This raises CollectionChanged, so the labels are removed too unless an Items
            // assignment is in progress.
            items.Clear();
        }

        private void AddLabels()
        {
            foreach (object item in items)
            {
                var border = new Border();
                // A null entry throws here because ToString is called on it.
                var label = new TextBlock()
                    {
                        Text = item.ToString(), FontSize = FontSize, Margin = new Thickness(4, 0, 0, 0)
                    };
                border.Child = label;
                ListPanel.Children.Add(border);
            }
        }

        private void ClearLabels()
        {
            ListPanel.Children.Clear();
        }

        /// <summary>
        /// Mimics the behavior of CALLABEXListBox and CALLABEXSupportedFormatsListBox
        /// with the exception that this control does not update when using
        /// the ClearLabels method.
        /// </summary>
        void items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Reset the labels and add the labels from the newly set item list.
            // We do not need to clear them here, because if multiple assignments
            // are being made, clearing them in between will cause the control
            // to flicker each time. Instead, we clear the control first
            // in the Items setter and then call the update when it is finished.

            if (!updating)
            {
                ClearLabels();
                AddLabels();
            }
        }

        /// <summary>
        /// Adjusts the font size of the displayed items in the list box.
        /// This should be called when the font size is changed because
        /// the items belong to a different visual tree.
        /// </summary>
        public void UpdateLabelFontSizes()
        {
            foreach (UIElement child in ListPanel.Children)
            {
                if (child is Border && ((Border)child).Child is TextBlock)
                {
                    ((TextBlock)((Border)child).Child).FontSize = FontSize;
                }
            }
        }

        /// <summary>
        /// Updates the selected item's color aesthetics so it 
        /// looks like it's selected in the control.
        /// </summary>
        public void UpdateSelectedItem()
        {
            foreach (UIElement child in ListPanel.Children)
            {
                if (child is Border)
                {
                    // Every Border in the panel is expected to hold a TextBlock, which AddLabels
                    // guarantees.
                    var item = (TextBlock)((Border)child).Child;

                    // Make this look like it's selected only when the selected text matches the item's text.
                    if (item.Text == selectedText)
                    {
                        ((Border) child).Background = new SolidColorBrush(SystemColors.HighlightColor);
                        item.Foreground = new SolidColorBrush(SystemColors.HighlightTextColor);
                    }
                    else
                    {
                        ((Border) child).Background = new SolidColorBrush(SystemColors.WindowColor);
                        item.Foreground = new SolidColorBrush(SystemColors.WindowTextColor);
                    }
                }
            }
        }
    }
}
