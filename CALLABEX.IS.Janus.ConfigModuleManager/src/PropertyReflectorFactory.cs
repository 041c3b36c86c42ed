/*
 * Maps a property's type to one of four reflectors registered by name in a Unity container, and
 * binds the chosen reflector to the property's current value. RegisterAvailableReflectors must run
 * first, because it stores the container that CreateReflectorForProperty resolves from.
 * IsSupportedPropertyType applies the same four tests in the same order, so a property it accepts
 * matches one of the registered names.
 */
#region Using directives

using System;
using System.Reflection;

using CALLABEX.IS.Janus.XMLHandling;
using ConfigModuleUtilsLibrary;
using Unity;
using Unity.Injection;

#endregion

namespace CALLABEX.IS.Janus.ConfigModuleManager
{
    // Create an object to enable reflection of the properties of the IConfigModule
    public class PropertyReflectorFactory
    {
        protected IUnityContainer _unityContainer;


        public static bool IsSupportedPropertyType(PropertyInfo propertyInfo)
        {
            Type   propertyType = propertyInfo.PropertyType;
            if (propertyType == typeof(System.Drawing.Color))
            {
                return true;
            }

            if (propertyType == typeof(string))
            {
                return true;
            }            

            if (propertyType.IsPrimitive)
            {
                return true;
            }

            // Any other type carrying the serializable flag, such as DateTime, is accepted here.
            if (propertyType.IsSerializable)
            {
                return true;
            }

            return false;

        }

        #region Public methods

        /// <summary>
        /// Register all the recognised property reflectors
        /// </summary>
        public virtual void RegisterAvailableReflectors(IUnityContainer unityContainer)
        {
            _unityContainer = unityContainer;

            // The names Color, String, PrimitiveType and SerializableType are the keys that
            // CreateReflectorForProperty resolves; renaming one here without changing it there
            // makes that branch fail on resolve.
            _unityContainer.RegisterType  (typeof(IConfigModulePropertyReflector), typeof(PropertyReflectorColor), "Color",new InjectionMember[0]);
            _unityContainer.RegisterType  (typeof(IConfigModulePropertyReflector), typeof(PropertyReflectorString), "String", new InjectionMember[0]);
            _unityContainer.RegisterType  (typeof(IConfigModulePropertyReflector), typeof(PropertyReflectorPrimitiveType), "PrimitiveType", new InjectionMember[0]);
            _unityContainer.RegisterType  (typeof(IConfigModulePropertyReflector), typeof(PropertyReflectorSerializeableType), "SerializableType", new InjectionMember[0]);
        }

        #endregion


        #region IPropertyReflectorFactory Members

        /// <summary>
        /// Resolves a reflector for the first matching case; for example, an int property passes
        /// IsPrimitive and gets PrimitiveType. A type that matches none of the cases returns null,
        /// which the ModuleManager callers turn into an exception.
        /// </summary>
        public IConfigModulePropertyReflector CreateReflectorForProperty(object propObject, Type propertyType)
        {
            IConfigModulePropertyReflector reflector = null;

            if (propertyType == typeof(System.Drawing.Color))
            {
                reflector = _unityContainer.Resolve<IConfigModulePropertyReflector>("Color");               
            }
            else if (propertyType == typeof(string))
            {
                reflector = _unityContainer.Resolve<IConfigModulePropertyReflector>("String");                
            }
            else if (propertyType.IsPrimitive)
            {
                reflector = _unityContainer.Resolve<IConfigModulePropertyReflector>("PrimitiveType");                						
            }
            else if (propertyType.IsSerializable)
            {
                reflector = _unityContainer.Resolve<IConfigModulePropertyReflector>("SerializableType");
            }

            if (reflector != null)
            {
                // Stores the current value and the declared type, which the reflector's formatting
                // and parsing read later.
                reflector.Bind(propObject, propertyType);
            }

            return reflector;
        }

        #endregion
    }
}
