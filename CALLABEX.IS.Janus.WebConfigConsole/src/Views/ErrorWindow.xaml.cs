/*
 * A child window that shows error text in ErrorTextBox. The text is built from a message plus
 * details, from an exception's message plus stack trace, or from a page address that was not
 * found.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CALLABEX.IS.Janus.WebConfigConsole.Views
{
    public partial class ErrorWindow : ChildWindow
    {
        public ErrorWindow(string message, string details)
        {
            InitializeComponent();

            ErrorTextBox.Text = message + Environment.NewLine + Environment.NewLine + details;
        }

        public ErrorWindow(Exception e)
        {
            InitializeComponent();

            // A null exception leaves the text box as the XAML sets it, just as the parameterless
            // constructor does.
            if (e != null)
            {
                ErrorTextBox.Text = e.Message + Environment.NewLine + Environment.NewLine + e.StackTrace;
            }
        }

        public ErrorWindow(Uri uri)
        {
            InitializeComponent();

            if (uri != null)
            {
                ErrorTextBox.Text = "Page not found: \"" + uri.ToString() + "\"";
            }
        }

        public ErrorWindow()
        {
            InitializeComponent();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the child window.
            this.DialogResult = true;
        }
    }
}
