/*
 * Defines a user control whose visual content comes from its XAML markup, loaded by
 * InitializeComponent.
 */
namespace JanusViews.UserControls
{
    using System.Windows.Controls;

    public partial class PageTitleBlock : UserControl
    {
        public PageTitleBlock()
        {
            // Required to initialize variables
            InitializeComponent();
        }
    }
}
