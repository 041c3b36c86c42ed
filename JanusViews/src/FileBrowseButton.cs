namespace JanusViews.UserControls
{
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Win32;

    /// <summary>
    /// A button that lets the user choose a file of the Filter's kinds; the chosen file is File, which can be bound.
    /// </summary>
    public class FileBrowseButton : Button
    {
        public static readonly DependencyProperty FileProperty = DependencyProperty.Register("File", typeof(FileInfo), typeof(FileBrowseButton),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public FileInfo File
        {
            get { return (FileInfo)GetValue(FileProperty); }
            set { SetValue(FileProperty, value); }
        }

        public string Filter { get; set; }

        protected override void OnClick()
        {
            base.OnClick();
            var dialog = new OpenFileDialog { Filter = Filter };
            if (dialog.ShowDialog() == true)
            {
                File = new FileInfo(dialog.FileName);
            }
        }
    }
}
