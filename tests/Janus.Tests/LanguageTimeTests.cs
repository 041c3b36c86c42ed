/*
 * Reads and sets the language and time-zone modules through the ModuleCalls helpers, parsing the
 * XML lists with the serializer types the client uses. The time test changes the selected zone in
 * steps, so later checks rely on Tokyo still being selected.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using SharedTypes;
using Xunit;

namespace Janus.Tests
{
    public class LanguageTimeTests : ModuleCalls
    {
        [Fact]
        public void LanguagesAreListedAsTheClientReadsThemAndTheSelectionIsKept()
        {
            var languages = (LanguageList)new XmlSerializer(typeof(LanguageList)).Deserialize(new StringReader(Get("LanguageConfig", "AllLanguagesAsXML")));
            Assert.Contains(languages, l => l.LCID == "00000409" && l.Name == "en-US");
            Set("LanguageConfig", "SelectedLanguageId", "0000040C");
            Assert.Equal("0000040C", Get("LanguageConfig", "SelectedLanguageId"));
        }

        [Fact]
        public void ClockAndZoneAreSetAndTimesConvertedBetweenZones()
        {
            var zones = (TimeZoneList)new XmlSerializer(typeof(TimeZoneList)).Deserialize(new StringReader(Get("TimeConfig", "AllTimeZonesAsXML")));
            // Berlin, one hour ahead of UTC, is reported with a bias of -60 minutes.
            Assert.Equal(-60, zones.Single(z => z.Id == "Europe/Berlin").Bias);

            Set("TimeConfig", "SelectedTimeZoneId", "Australia/Sydney");
            // The zone's local time, daylight saving included.
            var sydney = TimeZoneInfo.ConvertTime(DateTime.UtcNow, TimeZoneInfo.FindSystemTimeZoneById("Australia/Sydney"));
            Assert.InRange((DateTime.Parse(Get("TimeConfig", "CurrentTimeString")) - sydney).TotalMinutes, -1, 1);
            Set("TimeConfig", "SelectedTimeZoneId", "Asia/Tokyo");
            Assert.Equal("Asia/Tokyo", Get("TimeConfig", "SelectedTimeZoneId"));
            // Tokyo keeps no daylight saving, so its time is nine hours ahead of UTC all year.
            Assert.InRange((DateTime.Parse(Get("TimeConfig", "CurrentTimeString")) - DateTime.UtcNow).TotalHours, 8.9, 9.1);
            // The module is called through reflection, so its rejection of an unknown zone arrives
            // wrapped in TargetInvocationException.
            Assert.Throws<System.Reflection.TargetInvocationException>(() => Set("TimeConfig", "SelectedTimeZoneId", "Nowhere/Else"));

            Execute("TimeConfig", "SetDateTime", "2030|1|2|3|4|5");
            Assert.StartsWith("2030-01-02T03:04", Get("TimeConfig", "CurrentDateString"));
            // The module's clock moves to 2030 while the machine's own clock does not.
            Assert.True(DateTime.Now.Year < 2030);

            // The argument is a raw date, the old zone and the new zone joined by ~: noon UTC in
            // June is 14:00 in Berlin's summer time. In the next call noon in Tokyo is 03:00 UTC,
            // which is 22:00 the day before in New York's winter time.
            Assert.Equal("2026|6|1|14|0|0", Execute("TimeConfig", "GetLocalTime", "2026|6|1|12|0|0~UTC~Europe/Berlin"));
            // An empty old zone is the selected one (Tokyo).
            Assert.Equal("2025|12|31|22|0|0", Execute("TimeConfig", "GetLocalTime", "2026|1|1|12|0|0~~America/New_York"));
        }
    }
}
