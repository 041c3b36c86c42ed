/*
 * Lists the names of TVFormat's public static fields as display text.
 */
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
                List<string> list = new List<string>();

                var type = typeof(TVFormat);
                var fields = type.GetFields(BindingFlags.Static | BindingFlags.Public);
                foreach (var field in fields)
                {
                    // An underscore becomes a space, so a name such as A_B reads as A B; the list
                    // is rebuilt on every read.
                    list.Add(field.Name.Replace("_", " "));
                }

                return list;
            }
        }
    }
}
