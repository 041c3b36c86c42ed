using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;
using Unity;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer.Pages
{
    /// <summary>
    /// A page of the console whose DataContext is its view model. Building the page up with the application's container
    /// builds up the view model too, which then loads its values from the server; the page shows the view model's
    /// messages and busy state.
    /// </summary>
    public class BasePage : Page
    {
        public bool IsWizard
        {
            set
            {
                var viewModel = DataContext as BasePageViewModel;
                if (viewModel != null)
                {
                    viewModel.IsWizard = value;
                }
            }
        }

        [Dependency]
        public IUnityContainer UnityContainer
        {
            set
            {
                var viewModel = DataContext as AuthenticatableObject;
                if (viewModel == null)
                {
                    return;
                }
                viewModel.MessageBoxRequested += (sender, e) => MessageBox.Show(e.Text, e.Caption, e.Buttons);
                var pageViewModel = viewModel as BasePageViewModel;
                if (pageViewModel != null)
                {
                    pageViewModel.ShowBusyRequested += (sender, e) => Cursor = Cursors.Wait;
                    pageViewModel.ClearBusyRequested += (sender, e) => Cursor = null;
                }
                value.BuildUp(viewModel.GetType(), viewModel);
            }
        }
    }
}
