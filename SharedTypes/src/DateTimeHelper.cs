/*
 * Converts DateTime and TimeSpan values to and from strings of numeric fields joined by a
 * delimiter, and swaps the date or time-of-day part of a DateTime. Each one-argument overload
 * calls its partner with '|' as the delimiter, so strings written by one pair of overloads parse
 * back with the matching pair. Fields are written without padding, and milliseconds are never
 * written, so a round trip drops them. The parsed DateTime has Unspecified kind.
 */
using System;
using System.Linq;
using System.Text;

namespace SharedTypes
{
    public static class DateTimeHelper
    {

        public static string DateTimeToRawString(DateTime dt) 
        {
            return DateTimeToRawString(dt, '|');            
        }

        /// <summary>
        /// Fields are written in year, month, day, hour, minute, second order with no padding, so
        /// 9:07:00 contributes "9", "7" and "0".
        /// </summary>
        public static string DateTimeToRawString(DateTime dt, char delimeter)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(dt.Year).Append(delimeter);
            sb.Append(dt.Month).Append(delimeter);
            sb.Append(dt.Day).Append(delimeter);

            sb.Append(dt.Hour).Append(delimeter);
            sb.Append(dt.Minute).Append(delimeter);
            sb.Append(dt.Second);

            return sb.ToString();
        }

        public static string TimeSpanToRawString(TimeSpan ts) 
        {
            return TimeSpanToRawString(ts, '|');   
        }

        /// <summary>
        /// Days comes first and milliseconds are dropped, so 1 day 2 h 3 min 4 s gives "1|2|3|4";
        /// for a negative span each field carries the minus sign.
        /// </summary>
        public static string TimeSpanToRawString(TimeSpan ts, char delimeter)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ts.Days).Append(delimeter);

            sb.Append(ts.Hours).Append(delimeter);
            sb.Append(ts.Minutes).Append(delimeter);
            sb.Append(ts.Seconds);

            return sb.ToString();
        }

        public static DateTime RawStringToDateTime(string dtStr)
        {
            return RawStringToDateTime(dtStr, '|');
        }

        /// <summary>
        /// Any field count other than six returns default(DateTime) without an error, but a
        /// non-numeric field makes Convert.ToInt32 throw, and an out-of-range value makes the
        /// DateTime constructor throw.
        /// </summary>
        public static DateTime RawStringToDateTime(string dtStr, char delimeter)
        {
            DateTime ret = new DateTime();
            
            string[] parts = dtStr.Split(delimeter);

            if (parts.Length == 6)
            {
                int year = Convert.ToInt32(parts[0]);
                int month = Convert.ToInt32(parts[1]);
                int day = Convert.ToInt32(parts[2]);
                int hour = Convert.ToInt32(parts[3]);
                int minute = Convert.ToInt32(parts[4]);
                int second = Convert.ToInt32(parts[5]);

                ret = new DateTime(year, month, day, hour, minute, second);
            }

            return ret;
        }

        public static TimeSpan RawStringToTimeSpan(string tsStr)
        {
            return RawStringToTimeSpan(tsStr, '|');
        }

        /// <summary>
        /// Any field count other than four returns a zero TimeSpan; a non-numeric field throws from
        /// Convert.ToInt32.
        /// </summary>
        public static TimeSpan RawStringToTimeSpan(string tsStr, char delimeter)
        {
            TimeSpan ret = new TimeSpan();

            string[] parts = tsStr.Split(delimeter);

            if (parts.Length == 4)
            {
                int days = Convert.ToInt32(parts[0]);
                int hour = Convert.ToInt32(parts[1]);
                int minute = Convert.ToInt32(parts[2]);
                int second = Convert.ToInt32(parts[3]);

                ret = new TimeSpan(days, hour, minute, second);
            }

            return ret;
        }


        /// <summary>
        /// Returns dateTime with its hour, minute and second taken from time.
        /// </summary>
        public static DateTime SetTime(DateTime dateTime, DateTime time)
        {
            DateTime ret = dateTime.AddDays(0);

            // Shifting by differences keeps the milliseconds and Kind of dateTime: 10:30:15 with
            // time 08:45:00 gets -2 hours, +15 minutes and -15 seconds, giving 08:45:00.
            ret = ret.AddHours(time.Hour - ret.Hour);
            ret = ret.AddMinutes(time.Minute - ret.Minute);
            ret = ret.AddSeconds(time.Second - ret.Second);

            return ret;
        }

        /// <summary>
        /// Returns dateTime with its year, month and day taken from date.
        /// </summary>
        public static DateTime SetDate(DateTime dateTime, DateTime date)
        {
            DateTime ret = dateTime.AddDays(0);

            // Day is read only after the month step, which undoes any clamping: March 31 with date
            // February 10 becomes February 28 after AddMonths(-1), then AddDays(10 - 28) gives
            // February 10.
            ret = ret.AddYears(date.Year - ret.Year);
            ret = ret.AddMonths(date.Month - ret.Month);
            ret = ret.AddDays(date.Day - ret.Day);

            return ret;
        }

    }

}
