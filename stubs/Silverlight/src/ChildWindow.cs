// Stand-in for the Silverlight SDK's ChildWindow, a dialog shown over the application: here its content is shown in a WPF
// window of its own. Setting DialogResult closes it, and Closed follows every close.
namespace System.Windows.Controls
{
    public class ChildWindow : ContentControl
    {
        private Window window;
        private bool? dialogResult;

        public event EventHandler Closed;

        public string Title { get; set; }

        public bool HasCloseButton { get; set; } = true;

        public bool? DialogResult
        {
            get
            {
                return dialogResult;
            }
            set
            {
                dialogResult = value;
                Close();
            }
        }

        public void Show()
        {
            window = new Window { Title = Title, Content = this, SizeToContent = SizeToContent.WidthAndHeight, WindowStyle = HasCloseButton ? WindowStyle.ToolWindow : WindowStyle.None };
            window.Closed += (sender, e) =>
            {
                window = null;
                if (Closed != null)
                {
                    Closed(this, EventArgs.Empty);
                }
            };
            window.Show();
        }

        public void Close()
        {
            if (window != null)
            {
                window.Close();
            }
        }
    }
}
