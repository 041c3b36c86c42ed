/*
 * Compares strings ignoring case, and assigns a named text value to an object by reflection,
 * either through a writable string property or through a one-string-parameter method named prefix
 * plus name, matched with that comparison.
 */
using System;
using System.Linq;
using System.Reflection;

namespace HmsModule
{
    public static class Util
    {
        /// <summary>
        /// Equal, ignoring case.
        /// </summary>
        public static bool SameString(string first, string second)
        {
            return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
        }
    }

    public static class StringExtensions
    {
        public static bool SameString(this string first, string second)
        {
            return Util.SameString(first, second);
        }
    }

    public static class Reflect
    {
        /// <summary>
        /// Sets the string property of that name, or calls the method prefix + name with the value, ignoring case;
        /// false when the target has neither.
        /// </summary>
        public static bool SetProperty(object target, string prefix, string name, string value)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            PropertyInfo property = target.GetType().GetProperty(name, flags);
            // Only a writable property of type string is set. Any other property falls through to
            // the method lookup: name "Id" with prefix "Set" then tries SetId(string).
            if (property != null && property.CanWrite && property.PropertyType == typeof(string))
            {
                property.SetValue(target, value, null);
                return true;
            }
            // When several method names differ only in case, the first one GetMethods returns is
            // used.
            MethodInfo method = target.GetType().GetMethods(flags).FirstOrDefault(m =>
                m.Name.SameString(prefix + name) && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(string));
            if (method == null)
            {
                return false;
            }
            // An exception thrown by the invoked method reaches the caller wrapped in a
            // TargetInvocationException.
            method.Invoke(target, new object[] { value });
            return true;
        }
    }
}
