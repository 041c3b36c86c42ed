/*
 * Picks a data template for a bound value by building a key from its runtime type name and looking
 * it up in the ResourceDictionary passed as the parameter.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace SilverlightCoreClasses {
    public class TypedDataTemplateConverter:IValueConverter {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            string Key;
            if (value == null)
                Key = "Null.DataTemplate";
            else
                Key = string.Format("{0}_DataTemplate", value.GetType().Name);
            object o = ((ResourceDictionary)parameter)[Key];
            return o;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            return value;
        }

        #endregion
    }    
}
