using System.Windows;
using System.Windows.Controls;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;
using Unity;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer.Pages
{
    /// <summary>
    /// A dialog of the console whose DataContext is its view model: the view model's dialog result closes it, and
    /// building the dialog up with the application's container builds up the view model too.
    /// </summary>
    public class BaseChildWindow : ChildWindow
    {
        [Dependency]
        public IUnityContainer UnityContainer
        {
            set
            {
                var viewModel = DataContext as BaseChildWindowViewModel;
                if (viewModel == null)
                {
                    return;
                }
                viewModel.OnSetDialogResult = result => DialogResult = result;
                viewModel.MessageBoxRequested += (sender, e) => MessageBox.Show(e.Text, e.Caption, e.Buttons);
                value.BuildUp(viewModel.GetType(), viewModel);
            }
        }
    }
}
