using System.Collections.Generic;
using System.Windows;

namespace JanusWizard
{
    /// <summary>
    /// Interface that a host of the wizard should implement. The wizard uses this to inform its host of which page the wizard is on, what
    /// the wizard calls its pages, and what state the navigation buttons on the host are in.
    /// </summary>
    public interface IWizardControls
    {
        IEnumerable<string> PageTitles { get; set; }

        string CurrentPageTitle { get; set; }

        /// <summary>
        /// The wizard sets these four button states, and the host applies them.
        /// </summary>
        bool PreviousButtonEnabled { get; set; }

        bool NextButtonEnabled { get; set; }

        bool CancelButtonEnabled { get; set; }

        bool SaveButtonEnabled { get; set; }

        /// <summary>
        /// The host raises these click events to report button presses back to the wizard.
        /// </summary>
        event RoutedEventHandler PreviousClicked;

        event RoutedEventHandler NextClicked;

        event RoutedEventHandler CancelClicked;

        event RoutedEventHandler SaveClicked;
    }
}
