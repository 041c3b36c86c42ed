/*
 * Wizard button bar and numbered page list. Each button click is re-raised as a parameterless
 * routed event for WizardHost to handle. Titles set through PageTitles are rewritten for display,
 * so reading them back returns the displayed text rather than the original titles.
 * CurrentPageTitle should be set after PageTitles, because the selection is found by searching the
 * items already in the list.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace JanusWizard
{
    public partial class WizardControls : UserControl, IWizardControls
    {
        private string currentPageTitle;

        public WizardControls()
        {
            InitializeComponent();

            PageTitlesListBox.Clear();

            // Loads the wizard image from this assembly's resources by pack URI; the stream is
            // assigned between BeginInit and EndInit so the bitmap is built from it.
            var streamResourceInfo = Application.GetResourceStream(new System.Uri("/JanusWizard;component/wizard.png", System.UriKind.Relative));
            var bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
            bitmapImage.BeginInit(); bitmapImage.StreamSource = streamResourceInfo.Stream; bitmapImage.EndInit();
            WizardImage.Source = bitmapImage;
        }

        public bool CancelButtonEnabled
        {
            get { return CancelButton.IsEnabled; }
            set { CancelButton.IsEnabled = value; }
        }

        public string CurrentPageTitle
        {
            get { return currentPageTitle; }
            set
            {
                currentPageTitle = value;
                UpdateCurrentPage();
            }
        }

        public bool NextButtonEnabled
        {
            get { return NextButton.IsEnabled; }
            set { NextButton.IsEnabled = value; }
        }

        public IEnumerable<string> PageTitles
        {
            get { return GetPageTitles(); }
            set 
            {
                SetPageTitles(value);
            }
        }

        public bool PreviousButtonEnabled
        {
            get { return PreviousButton.IsEnabled; }
            set { PreviousButton.IsEnabled = value; }
            
        }

        public bool SaveButtonEnabled
        {
            get { return SaveButton.IsEnabled; }
            set { SaveButton.IsEnabled = value; }
        }

        public event RoutedEventHandler CancelClicked;

        public event RoutedEventHandler NextClicked;

        public event RoutedEventHandler PreviousClicked;

        public event RoutedEventHandler SaveClicked;

        /// <summary>
        /// Each click handler re-raises with this control as the sender and fresh RoutedEventArgs,
        /// so subscribers never see the original button or its click arguments.
        /// </summary>
        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            if (CancelClicked != null)
                CancelClicked(this, new RoutedEventArgs());
        }

        /// <summary>
        /// Removes every " Configuration" occurrence and, for a positive index, prefixes the number
        /// and a dash: ("Network Configuration", 2) gives "2 - Network", while index 0 gives just
        /// "Network".
        /// </summary>
        private static string CleanPageTitle(string pageTitle, int index)
        {
            var temp = new System.Text.StringBuilder(pageTitle);
            temp.Replace(" Configuration", string.Empty);
            if (index > 0)
            {
                temp.Insert(0, " - ");
                temp.Insert(0, index.ToString());
            }

            return temp.ToString();
        }

        private IEnumerable<string> GetPageTitles()
        {
            var pageTitles = new List<string>();
            foreach (var pageTitle in PageTitlesListBox.Items)
            {
                pageTitles.Add(pageTitle.ToString());
            }

            return pageTitles;
        }

        private void NextButton_Click(object sender, System.EventArgs e)
        {
            if (NextClicked != null)
                NextClicked(this, new RoutedEventArgs());
        }

        private void PreviousButton_Click(object sender, System.EventArgs e)
        {
            if (PreviousClicked != null)
                PreviousClicked(this, new RoutedEventArgs());
        }

        private void SaveButton_Click(object sender, System.EventArgs e)
        {
            if (SaveClicked != null)
                SaveClicked(this, new RoutedEventArgs());
        }

        private void SetPageTitles(IEnumerable<string> pageTitles)
        {
            PageTitlesListBox.Clear();
            // Numbering starts at 1 because index 0 is kept for the unnumbered form used when
            // matching the current page.
            var index = 1;
            foreach (var pageTitle in pageTitles)
            {
                PageTitlesListBox.Items.Add(CleanPageTitle(pageTitle, index++));
            }
        }

        private void UpdateCurrentPage()
        {
            // Matching is by substring, so "Network" finds "2 - Network"; the first item in list
            // order that contains the text is the one selected.
            var temp = CleanPageTitle(currentPageTitle, 0);
            foreach (var item in PageTitlesListBox.Items)
            {
                if (item is string)
                {
                    var pageTitle = (string)item;
                    if (pageTitle.Contains(temp))
                    {
                        PageTitlesListBox.SelectedText = pageTitle;
                        break;
                    }
                }
            }
        }
    }
}
