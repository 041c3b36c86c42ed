/*
 * Negates a boolean for one-way WPF bindings whose target property is itself boolean; converting
 * back is not supported.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace JanusWizard
{
	public class BooleanInverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (targetType != typeof(Boolean))
				throw new InvalidOperationException("The target must be a boolean");

			// The bound value must be a boolean, because the cast throws for null or for any other
			// type.
			return !(bool)value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
