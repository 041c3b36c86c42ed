#region Using directives

using System;
using System.Reflection;

#endregion

namespace CALLABEX.IS.Janus.ConfigModuleManager
{
    /// <summary>
    /// PropertyReflectorString class to enable reflection of string properties
    /// </summary>
    public class PropertyReflectorString : PropertyReflectorBase, IConfigModulePropertyReflector
    {
        #region IConfigModulePropertyReflector Members

        /// <summary>
        /// The text is stored exactly as given. No XML tags are stripped, unlike the primitive
        /// reflector, and null is accepted.
        /// </summary>
        public void SetPropertyValueFromText(Object configModule, PropertyInfo prop, string newValueText)
        {                      
            // Update with new value
            prop.SetValue(configModule, newValueText, null);

        }

        public string GetPropertyValueText(Object configModule)
        {         

            // Write out the value as currently set
            if(_propObject == null) 
            {
                // A null string can be set but not read back, so callers must handle this
                // exception.
                throw new Exception("String property is null");
            }
            return _propObject.ToString();
        }

        #endregion               
    }

}
