using System;
using System.Globalization;

namespace SharedTypes
{
    public class UtcDateTime
    {
        private DateTime dateTime;

        public UtcDateTime(DateTime dateTime)
        {
            this.dateTime = dateTime;
        }

        /// <summary>
        /// Round-trip "o" format, with a +00:00 offset written as "Z".
        /// </summary>
        public override string ToString()
        {
            string str = dateTime.ToString("o");
            str = str.Replace("+00:00", "Z");
            return str;
        }

        public void Parse(string dateTimeString)
        {
            // Turns "Z" back into +00:00 before parsing. A "Z" value is parsed as Utc; otherwise
            // RoundtripKind takes the Kind from the text.
            bool isUtc = dateTimeString.EndsWith("Z", StringComparison.Ordinal);
            dateTimeString = dateTimeString.Replace("Z", "+00:00");
            dateTime = isUtc
                ? DateTime.Parse(dateTimeString, null, DateTimeStyles.AdjustToUniversal)
                : DateTime.Parse(dateTimeString, null, DateTimeStyles.RoundtripKind);
        }
    }
}
