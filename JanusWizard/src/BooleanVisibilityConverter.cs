/*
 * Maps a boolean, or a string that parses as one, to Visible or Collapsed, and the binding
 * parameter can invert the result; any other value, including null, counts as true.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace JanusWizard
{
    public class BooleanVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Boolean booleanValue;

            if (value is bool)
            {
                booleanValue = (bool)value;
            }
            else if (value is String)
            {
                // Boolean.Parse accepts only "true" or "false" in any case, with surrounding
                // spaces allowed; any other text throws a FormatException.
                booleanValue = Boolean.Parse((String)value);
            }
            else
            {
                booleanValue = true;
            }

            // Assumes inversion is necessary if the parameter has the value "invert" (ignoring case)
            if (parameter is String && ((String)parameter).ToLower().Trim() == "invert")
                booleanValue = !booleanValue;

            // Collapsed is used rather than Hidden, so a false value also frees the element's
            // layout space.
            return booleanValue ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return false;
        }

        #endregion
    }
}
