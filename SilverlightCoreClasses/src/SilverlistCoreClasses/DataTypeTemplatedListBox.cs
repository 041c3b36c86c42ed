/*
 * A ListBox that adds only a bindable ResourceDictionary of templates.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace SilverlistCoreClasses {
    public class DataTypeTemplatedListBox : ListBox {

        /// <summary>
        /// Registered with null metadata, so the property defaults to null and has no change
        /// callback.
        /// </summary>
        public static readonly DependencyProperty TemplateDictionaryProperty =
            DependencyProperty.Register("TemplateDictionary", typeof(ResourceDictionary), typeof(DataTypeTemplatedListBox), null);

        public ResourceDictionary TemplateDictionary {
            get { return (ResourceDictionary)GetValue(TemplateDictionaryProperty); }
            set { SetValue(TemplateDictionaryProperty, value); }
        }
    }


}
