/*
 * Reads and sets the Windows local clock and time zone through kernel32 and advapi32 calls. Now
 * turns SYSTEMTIME into a DateTime and back, to the second; TimeZoneId reads the dynamic time zone
 * record and, on set, builds one from a TimeZoneInfo with the daylight rule that covers today.
 * Both setters throw InvalidOperationException with the Win32 error code when the call fails, for
 * instance when the process lacks the privilege to change the clock.
 */
using System;
using System.Runtime.InteropServices;

namespace TimeConfigModuleLibrary
{
    /// <summary>
    /// The operating system's local clock and time zone (kernel32).
    /// </summary>
    internal static class SystemClock
    {
        public static DateTime Now
        {
            get
            {
                SYSTEMTIME time;
                GetLocalTime(out time);
                // Milliseconds are dropped and the result has DateTimeKind.Unspecified, though it
                // holds local time.
                return new DateTime(time.wYear, time.wMonth, time.wDay, time.wHour, time.wMinute, time.wSecond);
            }
            set
            {
                // wMilliseconds stays zero; the DayOfWeek cast works because both count Sunday as
                // 0.
                var time = new SYSTEMTIME
                {
                    wYear = (ushort)value.Year, wMonth = (ushort)value.Month, wDay = (ushort)value.Day,
                    wDayOfWeek = (ushort)value.DayOfWeek, wHour = (ushort)value.Hour, wMinute = (ushort)value.Minute, wSecond = (ushort)value.Second
                };
                if (!SetLocalTime(ref time))
                {
                    // GetLastWin32Error holds this call's error only because the import sets
                    // SetLastError.
                    throw new InvalidOperationException("The clock was not set: error " + Marshal.GetLastWin32Error());
                }
            }
        }

        /// <summary>
        /// The key name of the system's time zone; the runtime's local zone when the system names none.
        /// </summary>
        public static string TimeZoneId
        {
            get
            {
                var zone = new DYNAMIC_TIME_ZONE_INFORMATION();
                GetDynamicTimeZoneInformation(out zone);
                return string.IsNullOrEmpty(zone.TimeZoneKeyName) ? TimeZoneInfo.Local.Id : zone.TimeZoneKeyName;
            }
            set
            {
                TimeZoneInfo info = TimeZoneInfo.FindSystemTimeZoneById(value);
                // Bias is UTC minus local in minutes: a zone at UTC+01:00 has BaseUtcOffset 60 and
                // gets Bias -60.
                var zone = new DYNAMIC_TIME_ZONE_INFORMATION
                {
                    Bias = -(int)info.BaseUtcOffset.TotalMinutes,
                    StandardName = info.StandardName,
                    DaylightName = info.DaylightName,
                    TimeZoneKeyName = info.Id
                };
                // Only an adjustment rule whose range covers today fills the daylight fields, the
                // last such one winning; with none, the dates keep month 0, which the system reads
                // as no daylight saving.
                foreach (TimeZoneInfo.AdjustmentRule rule in info.GetAdjustmentRules())
                {
                    if (rule.DateStart <= DateTime.Today && DateTime.Today <= rule.DateEnd)
                    {
                        zone.DaylightBias = -(int)rule.DaylightDelta.TotalMinutes;
                        zone.DaylightDate = Transition(rule.DaylightTransitionStart, DateTime.Today.Year);
                        // The rule's end of daylight time is the start of standard time.
                        zone.StandardDate = Transition(rule.DaylightTransitionEnd, DateTime.Today.Year);
                    }
                }
                if (!SetDynamicTimeZoneInformation(ref zone))
                {
                    throw new InvalidOperationException("The time zone was not set: error " + Marshal.GetLastWin32Error());
                }
            }
        }

        /// <summary>
        /// A daylight-saving transition as the system keeps it: the month, the week of the month (5 the last) and the day
        /// of the week, or a fixed day of the given year.
        /// </summary>
        private static SYSTEMTIME Transition(TimeZoneInfo.TransitionTime transition, int year)
        {
            // A floating rule such as the second Sunday of March at 02:00 gives year 0, month 3,
            // day 2, day of week 0, hour 2.
            return new SYSTEMTIME
            {
                wYear = (ushort)(transition.IsFixedDateRule ? year : 0), wMonth = (ushort)transition.Month,
                wDay = (ushort)(transition.IsFixedDateRule ? transition.Day : transition.Week), wDayOfWeek = (ushort)transition.DayOfWeek,
                wHour = (ushort)transition.TimeOfDay.Hour, wMinute = (ushort)transition.TimeOfDay.Minute
            };
        }

        /// <summary>
        /// Field order must match the Win32 SYSTEMTIME, wDayOfWeek before wDay, since the struct is
        /// marshaled by position.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SYSTEMTIME
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }

        /// <summary>
        /// Unicode strings of fixed 32, 32 and 128 characters match the wide Win32 layout;
        /// DynamicDaylightTimeDisabled is a one-byte flag, hence U1.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DYNAMIC_TIME_ZONE_INFORMATION
        {
            public int Bias;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string StandardName;
            public SYSTEMTIME StandardDate;
            public int StandardBias;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string DaylightName;
            public SYSTEMTIME DaylightDate;
            public int DaylightBias;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string TimeZoneKeyName;
            [MarshalAs(UnmanagedType.U1)] public bool DynamicDaylightTimeDisabled;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern void GetLocalTime(out SYSTEMTIME lpSystemTime);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetLocalTime(ref SYSTEMTIME lpSystemTime);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern uint GetDynamicTimeZoneInformation(out DYNAMIC_TIME_ZONE_INFORMATION pTimeZoneInformation);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool SetDynamicTimeZoneInformation(ref DYNAMIC_TIME_ZONE_INFORMATION lpTimeZoneInformation);
    }
}
