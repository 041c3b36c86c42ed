/*
 * WPF user control whose content is defined entirely in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace WebModuleFeedConfig.UserControls
{
    public partial class ucLoadingWidget : UserControl
    {
        public ucLoadingWidget()
        {
            // Without this call the XAML content is never built.
            InitializeComponent();
        }
    }
}
