using System;

namespace SharedTypes
{
    public class UtcDateTime
    {
        DateTime dateTime;

        public UtcDateTime(DateTime dateTime)
        {
            this.dateTime = dateTime;
        }

        public override string ToString()
        {
            // Round-trip format; the offset is replaced with "Z" so output reads as UTC.
            string ret = dateTime.ToString("o");

            ret = ret.Replace("+00:00", "Z");

            return ret;   
        }

        public void Parse(string dateTimeString)
        {
            // Turns "Z" back into an offset and parses to a UTC value matching what ToString writes.
            dateTimeString = dateTimeString.Replace("Z", "+00:00");
            dateTime = DateTime.Parse(dateTimeString, null, System.Globalization.DateTimeStyles.AdjustToUniversal);
        }
    }
}
