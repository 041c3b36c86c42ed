/*
 * Code-behind for a feed configuration page that creates a FeedConfigMainViewModel at field
 * initialization, binds to it and forwards UI events to it. When the view model raises OnFeedForm,
 * the control it supplies becomes the content of the BorderConfigForm border, and the advanced
 * properties control receives the view model's advanced parameter list. Checkbox, button and
 * column-header handlers each call one view model method.
 */
using System.Windows;
using System.Windows.Controls;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.Pages;
using WebModuleFeedConfig.Models;

namespace WebModuleFeedConfig.Pages
{
    public partial class FeedConfigView : BasePage
    {
        protected FeedConfigMainViewModel ViewModel = new FeedConfigMainViewModel();

        public FeedConfigView()
        {
            InitializeComponent();
            DataContext = ViewModel;

            ViewModel.OnFeedForm += ViewModel_OnFeedForm;
        }

        private void ViewModel_OnFeedForm(System.Windows.Controls.UserControl obj)
        {
            BorderConfigForm.Child = obj;
            // Parameters are reassigned on each form swap, so the advanced panel always shows the
            // list current when the new form arrives.
            AdvancedProperties.ViewModel.Parameters = ViewModel.AdvancedParameterList;
        }
       
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            ViewModel.UpdateCatalogConfig();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            // The Tag object is passed on unconverted; the direct cast to Button throws if this
            // handler is attached to another element type.
            ViewModel.PreviewXport(btn.Tag);
        }

        private void NameColumnDown(object sender, RoutedEventArgs e)
        {
            ViewModel.SortByName();
        }

        private void TypeColumnDown(object sender, RoutedEventArgs e)
        {
            ViewModel.SortByType();
        }

        private void DescriptionColumnDown(object sender, RoutedEventArgs e)
        {
            ViewModel.SortByDescription();
        }

        private void UseFeedColumnDown(object sender, RoutedEventArgs e)
        {
            ViewModel.SortByUseFeed();
        }
    }
}
