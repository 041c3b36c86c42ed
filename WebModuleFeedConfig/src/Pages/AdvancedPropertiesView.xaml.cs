using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using WebModuleFeedConfig.Models;
using System.Windows.Controls.Primitives;

namespace WebModuleFeedConfig.Pages
{
    /// <summary>
    /// A UserControl that provides access to the FeedConfigAdvancedParameterCollection
    /// loaded from the server.
    /// </summary>
    public partial class AdvancedPropertiesView : UserControl
    {
        /// <summary>
        /// Each view instance gets its own view model, created with the control and exposed through
        /// ViewModel.
        /// </summary>
        private readonly AdvancedPropertiesViewModel viewModel = new AdvancedPropertiesViewModel();

        private bool isEnabled;

        /// <summary>
        /// Constructor.
        /// </summary>
        public AdvancedPropertiesView()
        {
            InitializeComponent();

            // These handlers keep the list selection in step with parameters that are added or
            // deleted.
            viewModel.NewParameterAdded += viewModel_NewParameterAdded;
            viewModel.DeleteRequested += viewModel_DeleteRequested;
        }

        /// <summary>
        /// If the view is read-only, set this to +false+ to disable manually determining
        /// displaying Advanced Properties.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }

            set
            {
                // Only the show/hide button is toggled; the panel's current visibility is left as
                // it is.
                isEnabled = value;
                this.ShowHideButton.IsEnabled = isEnabled;
            }
        }

        /// <summary>
        /// Access to the view model used by this view.
        /// </summary>
        public AdvancedPropertiesViewModel ViewModel
        {
            get
            {
                return this.viewModel;
            }
        }

        /// <summary>
        /// Handles the creation of a new parameter.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event <see cref="FeedConfigParameterEventArgs"/>.</param>
        private void viewModel_NewParameterAdded(object sender, FeedConfigParameterEventArgs e)
        {
            ShowParameter(e.Parameter);
        }

        /// <summary>
        /// Handles the deletion of a parameter.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event <see cref="FeedConfigParameterEventArgs"/>.</param>
        private void viewModel_DeleteRequested(object sender, FeedConfigParameterEventArgs e)
        {
            // Force the parameter listbox to reevaluate its bindings, thereby
            // removing the deleted item from the view.
            object tmp = this.ParameterListBox.DataContext;
            this.ParameterListBox.DataContext = null;
            // UpdateLayout between clearing and restoring the context lets the list drop its
            // generated items before it rebinds.
            this.ParameterListBox.UpdateLayout();
            this.ParameterListBox.DataContext = tmp;

            // Here the event parameter is the item to select after the deletion, if there is one.
            if (e.Parameter != null)
                ShowParameter(e.Parameter);
        }

        /// <summary>
        /// Handles hiding and unhiding the advanced properties panel.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event <see cref="RoutedEventArgs"/>.</param>
        private void ShowHideButton_Click(object sender, RoutedEventArgs e)
        {
            ToggleVisibility(this.AdvancedPropertiesPanel);
            // The panel and the add-parameter button are toggled together, so they keep whatever
            // relative visibility they started with.
            ToggleVisibility(this.ShowHideAddParameterButton);

            // The caption reflects the panel state after the toggle.
            this.ShowHideButton.Content = (this.AdvancedPropertiesPanel.Visibility == Visibility.Visible) ? "Hide" : "Advanced Properties";
        }

        private static void ToggleVisibility(UIElement c)
        {
            c.Visibility = (c.Visibility == Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Ensures the provided <see cref="FeedConfigAdvancedParameter"/> is shown
        /// in the <see cref="ParameterListBox"/> upon its selection.
        /// </summary>
        /// <param name="parameter"></param>
        private void ShowParameter(FeedConfigAdvancedParameter parameter)
        {
            // Layout is brought up to date first so a newly added item has a container that
            // ScrollIntoView can reach.
            this.ParameterListBox.UpdateLayout();
            this.ParameterListBox.ScrollIntoView(parameter);
            this.ParameterListBox.SelectedItem = parameter;
        }
    }
}
