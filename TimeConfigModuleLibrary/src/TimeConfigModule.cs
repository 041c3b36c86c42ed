using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using SharedTypes;

namespace TimeConfigModuleLibrary
{
    /// <summary>
    /// The player's clock and time zone: the zones it can be set to, the selected one, the current date and time, and
    /// the conversion of a time from one zone to another. Dates and times travel as DateTimeHelper raw strings.
    /// </summary>
    public class TimeConfigModule
    {
        /// <summary>
        /// A TimeZoneList of the system's zones, serialized as the client reads it. Bias is in minutes, UTC minus local.
        /// </summary>
        public string AllTimeZonesAsXML
        {
            get
            {
                var zones = new TimeZoneList();
                zones.AddRange(TimeZoneInfo.GetSystemTimeZones().Select(zone => new TimeZoneItem
                {
                    Bias = -(int)zone.BaseUtcOffset.TotalMinutes,
                    DisplayName = zone.DisplayName,
                    Id = zone.Id
                }));
                var text = new StringWriter();
                new XmlSerializer(typeof(TimeZoneList)).Serialize(text, zones);
                return text.ToString();
            }
        }

        public string SelectedTimeZoneId
        {
            get { return SystemClock.TimeZoneId; }
            set { SystemClock.TimeZoneId = TimeZoneInfo.FindSystemTimeZoneById(value).Id; }
        }

        /// <summary>
        /// The local date and time, in a form the client's Convert.ToDateTime reads.
        /// </summary>
        public string CurrentDateString
        {
            get { return SystemClock.Now.ToString("s"); }
        }

        public string CurrentTimeString
        {
            get { return SystemClock.Now.ToString("s"); }
        }

        /// <summary>
        /// Sets the clock to the raw local date and time "y|M|d|H|m|s".
        /// </summary>
        public string SetDateTime(string rawDateTime)
        {
            SystemClock.Now = DateTimeHelper.RawStringToDateTime(rawDateTime);
            return string.Empty;
        }

        /// <summary>
        /// "raw~oldZoneId~newZoneId": the raw time, taken in the old zone (the selected one when empty), in the new
        /// zone, as a raw string.
        /// </summary>
        public string GetLocalTime(string timeAndZones)
        {
            string[] parts = timeAndZones.Split('~');
            DateTime time = DateTimeHelper.RawStringToDateTime(parts[0]);
            TimeZoneInfo from = TimeZoneInfo.FindSystemTimeZoneById(parts[1] == string.Empty ? SelectedTimeZoneId : parts[1]);
            TimeZoneInfo to = TimeZoneInfo.FindSystemTimeZoneById(parts[2]);
            return DateTimeHelper.DateTimeToRawString(TimeZoneInfo.ConvertTime(DateTime.SpecifyKind(time, DateTimeKind.Unspecified), from, to));
        }
    }
}
