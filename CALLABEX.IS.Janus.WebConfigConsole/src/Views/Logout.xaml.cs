/*
 * A logout page that, once loaded, clears the stored authenticated user and, when hosted in a
 * Frame, sends that frame to the login page.
 */
using System;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Controls;

namespace CALLABEX.IS.Janus.WebConfigConsole.Views
{
    public partial class Logout : System.Windows.Controls.Page
    {
        public Logout()
        {
            InitializeComponent();
            Loaded += OnNavigatedTo;
        }


        private void OnNavigatedTo(object sender, RoutedEventArgs e)
        {
            App_Code.AppModel.Instance.User.ClearAuthenticatedUser();
            var Result = this.Parent as Frame;
            // Outside a Frame the credentials are still cleared, but no navigation happens.
            if (Result != null)
                Result.Navigate(new Uri("/Views/Login.xaml", UriKind.Relative));
        }
    }
}
