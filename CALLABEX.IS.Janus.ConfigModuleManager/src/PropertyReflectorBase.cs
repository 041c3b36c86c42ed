#region Using directives

using System;

using ConfigModuleUtilsLibrary;

#endregion

namespace CALLABEX.IS.Janus.ConfigModuleManager
{
    /// <summary>
    /// PropertyReflectorBase class to enable adding properties to a configurable module by reflection
    /// </summary>
    public abstract class PropertyReflectorBase
    {
        /// <summary>
        /// Bind must be called before the Get and Set methods, because derived reflectors read
        /// these fields rather than the configModule argument.
        /// </summary>
        protected object _propObject;
        protected  Type _propertyType;

        #region IConfigModulePropertyReflector Members

        public  void Bind(object propObject, Type propertyType)
        {
            _propObject = propObject;
            _propertyType = propertyType;
        }

        #endregion

        #region Utility methods with common behaviours    
        
        /// <summary>
        /// Get from the property value text the enclosed data
        /// The property value text could either be just the data, or a data object including an enclosing tag
        /// </summary>
        internal static string RemoveOneLevelOfUncheckedXMLTaggingIfRequired(string newValueText)
        {
        
            // the new text value may be a stripped-down version of the XML - remove the external tags if there are any
            string data = newValueText;

            // A null input throws here. Text of four characters or fewer is returned unchanged.
            int length = data.Length;
            // check that the string starts with '<' and ends with '>' 
            if (length > 4 && data[0] == '<' && data[length - 1] == '>')
            {
                // look for the second '<' - there should be at least one data character 
                int istart = data.IndexOf('>');
                int istart2 = data.LastIndexOf('<');
                // Example: "<a>5</a>" gives 2 and 4, which yields "5". "<a></a>" gives 2 and 3 and
                // is rejected, so an empty element never parses.
                if (istart2 <= istart + 1)
                {
                    throw new Exception("Unexpected text in value string");
                }

                // Using the first '>' and the last '<' strips only the outer element, so nested
                // tags stay in the result.
                data = data.Substring(istart + 1, istart2 - istart - 1);
            }
            return data;
        }

        #endregion
    }
}
