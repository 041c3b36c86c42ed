/*
 * Provides a child window for renaming a feed. The constructor creates the view model, gives it
 * the current name and makes it the data context for the bindings. Pressing Enter in the name box
 * runs the OK action directly.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.Pages;
using WebModuleFeedConfig.Models;

namespace WebModuleFeedConfig.Pages
{
    public partial class RenameFeedView : BaseChildWindow
    {
        protected RenameFeedViewModel _viewModel;

        public RenameFeedViewModel ViewModel
        {
            get { return _viewModel; }
        }

        public RenameFeedView(string oldFeedName)
            : base()
        {
            InitializeComponent();

            _viewModel = new RenameFeedViewModel();
            _viewModel.OldFeedName = oldFeedName;
            this.DataContext = _viewModel;
        }

        private void txtFeedName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                var t = sender as TextBox;
                if (t != null)
                {
                    // A TextBox text binding normally updates its source only when the box loses
                    // focus. Without this push, DoActionOk would read the previous text.
                    t.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                }
                _viewModel.DoActionOk();
                // Marked as handled so the Enter key goes no further.
                e.Handled = true;
            }
        }
    }
}
