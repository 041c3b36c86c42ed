/*
 * Parses and formats primitive-typed properties as culture-invariant text, calling the declared
 * type's static Parse method through reflection. Setting a value first strips one enclosing tag
 * from the text, so both "42" and "<v>42</v>" give 42.
 */
#region Using directives

using System;

using System.Reflection;

using System.Xml.Serialization;
using System.Globalization;

#endregion

namespace CALLABEX.IS.Janus.ConfigModuleManager
{
    /// <summary>
    /// PropertyReflectorPrimitiveType class to enable reflection of primitive type properties
    /// </summary>
    internal class PropertyReflectorPrimitiveType : PropertyReflectorBase, IConfigModulePropertyReflector
    {
        #region IConfigModulePropertyReflector Members

        public void SetPropertyValueFromText(Object configModule, PropertyInfo prop, string newValueText)
        {
            string data = RemoveOneLevelOfUncheckedXMLTaggingIfRequired(newValueText);


            // Apply to reflected property
            object objectForSet = null;
            MethodInfo miParse = null;
            // Chooses the Parse overload by whether the bound value is IFormattable; numeric
            // primitives use the invariant-culture overload, so "1.5" parses the same under any
            // locale.
            if (_propObject is IFormattable)
            {
                miParse = _propertyType.GetMethod("Parse", new Type[] { typeof(string), typeof(IFormatProvider) });              
                objectForSet = miParse.Invoke(null, new object[] {data, CultureInfo.InvariantCulture });
            }
            else
            {
                miParse = _propertyType.GetMethod("Parse", new Type[] { typeof(string) });                
                objectForSet =  miParse.Invoke(null, new object[] { data });
            }


            prop.SetValue(configModule, objectForSet, null); 
            
        }

        public string GetPropertyValueText(Object configModule)
        {
            // Write out the value as currently set
            if (_propObject is IFormattable)
            {
                // Uses the invariant culture so the text round-trips through the Parse call in
                // SetPropertyValueFromText.
                return ((IFormattable)_propObject).ToString(null, CultureInfo.InvariantCulture);
            }
            
            // Can't do anything sensible with this
            return _propObject.ToString();            
        }

        #endregion               
    }

}
