/*
 * A login dialog window that creates and binds its own LoginViewModel and lets Enter in the user
 * name or password box submit the login.
 */
using CALLABEX.IS.Janus.WebConfigServiceConsumer.Pages;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;

namespace CALLABEX.IS.Janus.WebConfigConsole.Views
{
    public partial class LoginWindow : BaseChildWindow
    {
        protected LoginViewModel viewModel;

        public LoginWindow()
        {
            this.InitializeComponent();

            this.viewModel = new LoginViewModel();

            this.DataContext = this.viewModel;
        }

        private void txtUserPassword_KeyDown(object sender, KeyEventArgs e)
        {
            // If Enters Key - Update Bindings, then perform submit action.
            if (e.Key == Key.Enter)
            {
                // Bindings push to the view model only when focus is lost, so the focused box is
                // pushed first. Without this, the login would use the value from before the last
                // edit.
                if (sender is TextBox)
                    (sender as TextBox).GetBindingExpression(TextBox.TextProperty).UpdateSource();
                else
                    (sender as PasswordBox).GetBindingExpression(SilverlightPasswordBox.PasswordProperty).UpdateSource();
                this.viewModel.SubmitIfValid();
                e.Handled = true;
            }
        }
    }
}
