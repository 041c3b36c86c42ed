/*
 * Converts System.Drawing.Color properties to and from invariant-culture text with ColorConverter;
 * setting parses the text and stores it through the PropertyInfo, while reading formats the value
 * captured by Bind, so Bind must run before either call.
 */
#region Using directives

using System;

using System.Reflection;
using System.Drawing;

using System.Xml.Serialization;

#endregion

namespace CALLABEX.IS.Janus.ConfigModuleManager
{
    /// <summary>
    /// PropertyReflectorColor class to enable reflection of Color properties
    /// </summary>
    public class PropertyReflectorColor : PropertyReflectorBase, IConfigModulePropertyReflector
    {
        #region IConfigModulePropertyReflector Members

        public void SetPropertyValueFromText(Object configModule, PropertyInfo prop, string newValueText)
        {
            ColorConverter converter = new ColorConverter();
            object colorNew = converter.ConvertFromInvariantString(newValueText);

            // Update with new value
            prop.SetValue(configModule, colorNew, null);
        }

        public string GetPropertyValueText(object configModule)
        {
            ColorConverter converter = new ColorConverter();
            // Formats _propObject rather than reading configModule again, so the text shows the
            // value as it was at Bind time.
            return converter.ConvertToInvariantString(_propObject);
        }

        #endregion
    }
}
