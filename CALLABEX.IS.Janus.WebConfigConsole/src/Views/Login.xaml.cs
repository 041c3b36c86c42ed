/*
 * A login page whose XAML binds to a LoginViewModel that is created with the page and kept for its
 * lifetime.
 */
using CALLABEX.IS.Janus.WebConfigServiceConsumer.Pages;

namespace CALLABEX.IS.Janus.WebConfigConsole.Views
{
    public partial class Login : BasePage
    {
        readonly LoginViewModel ViewModel = new LoginViewModel();
        
        public Login()
        {
            InitializeComponent();

            this.DataContext = ViewModel;
        }
        
    }
}
