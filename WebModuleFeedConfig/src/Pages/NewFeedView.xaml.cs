/*
 * Child window for entering a new feed, backed by a NewFeedViewModel that is created in the
 * constructor and exposed read-only through ViewModel. Pressing Enter in the name box acts as OK.
 */
using System.Windows;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.Pages;
using System.Windows.Controls;
using WebModuleFeedConfig.Models;

namespace WebModuleFeedConfig.Pages
{
    public partial class NewFeedView : BaseChildWindow
    {
        protected NewFeedViewModel _viewModel;

        public NewFeedViewModel ViewModel
        {
            get { return _viewModel; }
        }

        public NewFeedView()
        {
            InitializeComponent();
            _viewModel = new NewFeedViewModel();
            this.DataContext = _viewModel;
        }

        private void txtFeedName_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                // The TextBox Text binding normally updates its source only on lost focus, so the
                // text is pushed explicitly here so that DoActionOk sees the typed value.
                if (sender is TextBox)
                {
                    ((TextBox)sender).GetBindingExpression(System.Windows.Controls.TextBox.TextProperty).UpdateSource();
                }

                _viewModel.DoActionOk();
                // Marking the key handled stops Enter from reaching further handlers.
                e.Handled = true;                
            }
        }
    }
}
