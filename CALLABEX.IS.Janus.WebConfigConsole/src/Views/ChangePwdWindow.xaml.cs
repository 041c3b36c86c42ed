/*
 * A change-password dialog window that creates its own ChangePwdViewModel and makes it the data
 * context, so the XAML bindings and actions resolve against it.
 */
using CALLABEX.IS.Janus.WebConfigServiceConsumer.Pages;

namespace CALLABEX.IS.Janus.WebConfigConsole.Views
{
    public partial class ChangePwdWindow : BaseChildWindow
    {
        protected ChangePwdViewModel viewModel;

        public ChangePwdWindow()
        {
            this.InitializeComponent();

            this.viewModel = new ChangePwdViewModel();

            this.DataContext = this.viewModel;
        }
    }
}
