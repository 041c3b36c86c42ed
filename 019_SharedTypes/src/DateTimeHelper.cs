using System;
using System.Linq;
using System.Text;

namespace SharedTypes
{
    //==========================================================================================
    public static class DateTimeHelper
    {
        //==========================================================================================
        // general
        //==========================================================================================

        // convert DateTime to string with '|' delimeter
        //------------------------------------------------------
        public static string DateTimeToRawString(DateTime dt)
        {
            return DateTimeToRawString(dt, '|');
        }

        /// <summary>
        /// Writes year, month, day, hour, minute and second as plain integers with no zero padding,
        /// so month 3 and hour 9 appear as "3" and "9". Milliseconds and Kind are not written.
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

        //------------------------------------------------------
        public static string TimeSpanToRawString(TimeSpan ts)
        {
            return TimeSpanToRawString(ts, '|');
        }

        /// <summary>
        /// Writes days, hours, minutes and seconds, so 1 day 2 h 3 min 4 s gives "1|2|3|4".
        /// Milliseconds are dropped, and a negative span gives negative parts such as
        /// "-1|-2|-3|-4".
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

        //==========================================================================================
        //convert string where the values are seperated by the delimiter and rebuild the DateTime
        //------------------------------------------------------
        public static DateTime RawStringToDateTime(string dtStr)
        {
            return RawStringToDateTime(dtStr, '|');
        }

        /// <summary>
        /// Only a six-part string is parsed. Any other part count returns the default DateTime
        /// instead of throwing. A non-numeric part throws FormatException, an out-of-range part
        /// throws from the DateTime constructor, and a null string throws. The result's Kind is
        /// Unspecified.
        /// </summary>
        public static DateTime RawStringToDateTime(string dtStr, char delimeter)
        {
            var retDateTime = new DateTime(); //this is a non-nullable DateTime so it will be set to the default value of '1/1/0001 12:00:00 AM'

            var dts = dtStr.Split(delimeter);
            if (dts.Length == 6)
            {
                int year = Convert.ToInt32(dts[0]);
                int month = Convert.ToInt32(dts[1]);
                int day = Convert.ToInt32(dts[2]);
                int hour = Convert.ToInt32(dts[3]);
                int minute = Convert.ToInt32(dts[4]);
                int second = Convert.ToInt32(dts[5]);

                retDateTime = new DateTime(year, month, day, hour, minute, second);
            }

            return retDateTime;
        }

        //------------------------------------------------------
        public static TimeSpan RawStringToTimeSpan(string tsStr)
        {
            return RawStringToTimeSpan(tsStr, '|');
        }

        /// <summary>
        /// Needs exactly four parts, otherwise it returns a zero TimeSpan. The parts are summed
        /// rather than range-checked, so "0|25|0|0" gives 1 day 1 hour.
        /// </summary>
        public static TimeSpan RawStringToTimeSpan(string tsStr, char delimeter)
        {
            TimeSpan retTimeSpan = new TimeSpan();
            var tts = tsStr.Split(delimeter);
            if (tts.Length == 4)
            {
                int days = Convert.ToInt32(tts[0]);
                int hours = Convert.ToInt32(tts[1]);
                int minutes = Convert.ToInt32(tts[2]);
                int seconds = Convert.ToInt32(tts[3]);

                retTimeSpan = new TimeSpan(days, hours, minutes, seconds);
            }

            return retTimeSpan;
        }

        //==========================================================================================
        /// <summary>
        /// Merges the time from the time parameter into the dateTime parameter.
        /// </summary>
        /// <param name="dateTime">An instance of the System.DateTime class</param>
        /// <param name="time">An instance of the System.DateTime class whose date is ignored and whose time is used in the result</param>
        /// <returns>An instance of the System.DateTime class that has the time from the time parameter and the date from the dateTime parameter</returns>
        public static DateTime SetTime(DateTime dateTime, DateTime time)
        {
            DateTime result = dateTime.AddDays(0); // clone
            // Shifting by differences keeps the date, milliseconds and Kind of dateTime. For
            // example, 10:30:15 merged with 08:05:00 adds -2 h, -25 min and -15 s. Milliseconds of
            // time are not carried over.
            result = result.AddHours(time.Hour - result.Hour);
            result = result.AddMinutes(time.Minute - result.Minute);
            result = result.AddSeconds(time.Second - result.Second);

            return result;
        }

        /// <summary>
        /// Merges the date from the date parameter into the dateTime parameter.
        /// </summary>
        /// <param name="dateTime">An instance of the System.DateTime class</param>
        /// <param name="date">An instance of the System.DateTime class whose time is ignored and whose date is used in the result</param>
        /// <returns>An instance of the System.DateTime class that has the date from the date parameter and the time from the dateTime parameter</returns>
        public static DateTime SetDate(DateTime dateTime, DateTime date)
        {
            DateTime result = dateTime.AddDays(0); // clone
            // Year, month and day are moved in that order by their differences, so the time of day
            // and Kind of dateTime stay as they were.
            result = result.AddYears(date.Year - result.Year);
            result = result.AddMonths(date.Month - result.Month);
            result = result.AddDays(date.Day - result.Day);

            return result;
        }
    }
}
