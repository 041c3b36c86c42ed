/*
 * Uses reflection to list the names of TVFormat's public static fields, replacing each underscore
 * with a space for display.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SharedTypes
{
    public static class TVFormatHelper
    {
        public static IEnumerable<string> Names 
        {
            get
            {
                List<string> ret = new List<string>();

                Type tvFormat = typeof(TVFormat);
                // GetFields does not guarantee the order of the fields it returns, and each read
                // of Names builds a new list.
                FieldInfo[] fields = tvFormat.GetFields(BindingFlags.Public | BindingFlags.Static);

                foreach (FieldInfo field in fields)
                {
                    ret.Add(field.Name.Replace("_", " "));
                }

                return ret;
            }
        }
    }
}
