// Stand-in for Silverlight's bindable PasswordBox.Password: WPF's PasswordBox.Password is no dependency property, so the
// client binds this attached property instead; it and the box's password follow each other.
namespace System.Windows.Controls
{
    /// <summary>
    /// Copies each attached Password into the box and each typed password back; the box's handler
    /// is detached while the box is written, so no copy echoes.
    /// </summary>
    public static class SilverlightPasswordBox
    {
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.RegisterAttached("Password", typeof(string), typeof(SilverlightPasswordBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPasswordChanged));

        public static string GetPassword(DependencyObject box)
        {
            return (string)box.GetValue(PasswordProperty);
        }

        public static void SetPassword(DependencyObject box, string value)
        {
            box.SetValue(PasswordProperty, value);
        }

        private static void OnPasswordChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            var box = (PasswordBox)element;
            box.PasswordChanged -= BoxPasswordChanged;
            if (box.Password != (string)e.NewValue)
            {
                box.Password = (string)e.NewValue ?? string.Empty;
            }
            box.PasswordChanged += BoxPasswordChanged;
        }

        private static void BoxPasswordChanged(object sender, RoutedEventArgs e)
        {
            var box = (PasswordBox)sender;
            SetPassword(box, box.Password);
        }
    }
}
