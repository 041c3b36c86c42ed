using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SharedTypes
{
    /// <summary>
    /// Helpers over the enum type T. T is not constrained, so Parse throws ArgumentException if T
    /// is not an enum with members of those names.
    /// </summary>
    public static class Enum<T>
    {
        /// <summary>
        /// Returns the enum value of the hashcode found for type TEnum
        /// </summary>
        /// <param name="hash">Hash code otherwise value</param>
        /// <param name="defaultValue">If hash code not found return this value</param>
        /// <returns></returns>
        public static T FromHashCode(int hash, T defaultValue)
        {
            foreach (var item in GetValues())
            {
                // For an int-backed enum the hash code is the numeric value, so hash 2 matches the
                // member whose value is 2. The first match in declaration order wins.
                if (item.GetHashCode() == hash)
                {
                    return item;
                }
            }

            return defaultValue;
        }
        /// <summary>
        /// Convert string to int then to hashcode value
        /// </summary>
        /// <param name="hash"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T FromHashCode(string hash, T defaultValue)
        {
            // Convert.ToInt32 throws FormatException on non-numeric text and turns a null string
            // into 0.
            return FromHashCode(Convert.ToInt32(hash), defaultValue);
        }

        /// <summary>
        /// Returns the string enum names without values
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<string> GetNames()
        {
            List<string> inames = new List<string>();

            foreach (System.Reflection.FieldInfo field in GetFields())
            {
                inames.Add(field.Name);
            }

            return inames;
        }

        /// <summary>
        /// Returns the enum values into list
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<T> GetValues()
        {
            List<T> ivalues = new List<T>();
            foreach (System.Reflection.FieldInfo field in GetFields())
            {
                // Each member is parsed back by name, ignoring case. Members that share a value
                // produce that value more than once.
                ivalues.Add(Parse(field.Name));
            }

            return ivalues;
        }

        /// <summary>
        /// Parse the enum
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static T Parse(string value)
        {
            return (T)System.Enum.Parse(typeof(T), value, true);
        }

        private static IEnumerable<FieldInfo> GetFields()
        {
            // IsLiteral keeps only the const member fields and drops the instance field that holds
            // an enum's underlying value.
            return typeof(T).GetFields().Where(field => field.IsLiteral);
        }
    }
}
