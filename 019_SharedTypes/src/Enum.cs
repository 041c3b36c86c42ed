using System;
using System.Collections.Generic;
using System.Linq;

namespace SharedTypes
{
    /// <summary>
    /// Utility class to wrap some reflection calls
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public static class Enum<T>
    {
        /// <summary>
        /// Scans the declared members in order and returns the first whose hash matches. For
        /// int-based enums that hash is the numeric value. With no match it returns defaultValue.
        /// </summary>
        static public T FromHashCode(int hash, T defaultValue)
        {
            foreach (var value in GetValues())
            {
                if (value.GetHashCode() == hash)
                {
                    return value;
                }
            }

            return defaultValue;
        }

        /// <summary>
        /// Non-numeric text throws FormatException, and a null string converts to 0.
        /// </summary>
        static public T FromHashCode(string hash, T defaultValue)
        {
            return FromHashCode(Convert.ToInt32(hash), defaultValue);
        }

        /// <summary>
        /// Returns the names of the enum's fields
        /// </summary>
        /// <returns>the enum field names</returns>
        static public IEnumerable<string> GetNames()
        {
            List<string> list = new List<string>();

            foreach (var field in GetFields())
            {
                list.Add(field.Name);
            }

            return list;
        }

        /// <summary>
        /// Returns the enum field values
        /// </summary>
        /// <returns>the enum field realvalues</returns>
        static public IEnumerable<T> GetValues()
        {
            List<T> list = new List<T>();

            foreach (var field in GetFields())
            {
                list.Add(Parse(field.Name));
            }

            return list;
        }

        /// <summary>
        /// Case-insensitive, and an unknown name throws ArgumentException.
        /// </summary>
        static public T Parse(string value)
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }

        /// <summary>
        /// IsLiteral keeps only the declared constants and drops the instance field value__ that
        /// every enum carries.
        /// </summary>
        static IEnumerable<System.Reflection.FieldInfo> GetFields()
        {
            return typeof(T).GetFields().Where(field => field.IsLiteral);
        }
    }
}
