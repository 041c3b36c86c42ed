/*
 * Empty code-behind for a user control whose appearance comes entirely from its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace JanusViews.UserControls
{
    public partial class FooterButtonBackground : UserControl
    {
        public FooterButtonBackground()
        {
            InitializeComponent();
        }
    }
}
