using System;
using System.Reflection;

namespace CALLABEX.IS.Janus
{
    /// <summary>
    /// This interface is for a config module to support get and set properties.
    /// For example:
    /// 
    ///     void Bind(object propObject, Type propertyType) {}
    /// </summary>
    public interface IConfigModulePropertyReflector
    {
        //------------ PROPERTIES -----------------------

        /// <summary>
        /// Bind all exposed parameters of a configModule to a property reflector with custom attributes.
        /// </summary>
        /// <param name="propObject"></param>
        /// <param name="propertyType"></param>
        void Bind(Object propObject, Type propertyType);

        /// <summary>
        /// Set the property value with a text string that represent the value.
        /// </summary>
        /// <param name="configModule"></param>
        /// <param name="prop"></param>
        /// <param name="newValueText"></param>
        void SetPropertyValueFromText(Object configModule, PropertyInfo prop, string newValueText);

        /// <summary>
        /// Get the property value as a text string.
        /// </summary>
        /// <param name="configModule"></param>
        /// <returns></returns>
        string GetPropertyValueText(Object configModule);
    }
}
