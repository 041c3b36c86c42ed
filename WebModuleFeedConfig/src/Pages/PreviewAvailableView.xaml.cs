/*
 * Child window that builds a PreviewAvailableViewModel from the Uri passed to its constructor and
 * uses it as its data context.
 */
using System;
using System.Windows;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.Pages;
using WebModuleFeedConfig.Models;

namespace WebModuleFeedConfig.Pages
{
    public partial class PreviewAvailableView : BaseChildWindow
    {
        protected PreviewAvailableViewModel _viewModel;

        public PreviewAvailableView(Uri uri)
        {
            InitializeComponent();
            _viewModel = new PreviewAvailableViewModel(uri);
            this.DataContext = _viewModel;
        }
       
        private void HyperlinkButton_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
