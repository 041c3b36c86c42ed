/*
 * Code-behind for a plain user control; its constructor only loads the content defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace CALLABEX.IS.Janus.WebConfigConsole
{
    public partial class Page : UserControl
    {
        public Page()
        {
            InitializeComponent();
        }
    }
}
