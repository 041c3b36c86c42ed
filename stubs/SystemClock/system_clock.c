/*
 * Stand-in for the operating system's clock and time zone as kernel32.dll/advapi32.dll show them to TimeConfig and to
 * the RMS client's time sync. Mono maps those DLL names to this library (TimeConfigModuleLibrary.dll.config,
 * RMSClient.dll.config). Setting the clock keeps the
 * difference from this machine's real time, and setting the time zone keeps the zone given, whose bias, with its daylight
 * bias between the zone's transition dates, then makes the local time; both last for the life of the process. This machine's clock and zone are never changed.
 */
#define _DEFAULT_SOURCE
#include <errno.h>
#include <stddef.h>
#include <stdint.h>
#include <string.h>
#include <time.h>

typedef struct {
    uint16_t wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

typedef struct {
    int32_t Bias;
    uint16_t StandardName[32];
    SYSTEMTIME StandardDate;
    int32_t StandardBias;
    uint16_t DaylightName[32];
    SYSTEMTIME DaylightDate;
    int32_t DaylightBias;
    uint16_t TimeZoneKeyName[128];
    uint8_t DynamicDaylightTimeDisabled;
} DYNAMIC_TIME_ZONE_INFORMATION;

static time_t offset;
static DYNAMIC_TIME_ZONE_INFORMATION zone;
static int zone_set;

/* A transition of the zone in the year given: a fixed day when the transition names its year, else the wDay-th (5: the
 * last) wDayOfWeek of the month, at the transition's hour, as UTC plus the given bias. */
static time_t transition(const SYSTEMTIME *when, int year, int32_t bias)
{
    static const int days[] = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
    struct tm date = {0};
    date.tm_year = year - 1900;
    date.tm_mon = when->wMonth - 1;
    date.tm_mday = 1;
    int first = (int)((timegm(&date) / 86400 + 4) % 7); /* 1 January 1970 was a Thursday */
    int last = days[date.tm_mon] + (date.tm_mon == 1 && year % 4 == 0 && (year % 100 != 0 || year % 400 == 0));
    int day = when->wYear ? when->wDay : 1 + (when->wDayOfWeek - first + 7) % 7 + (when->wDay - 1) * 7;
    while (day > last) {
        day -= 7;
    }
    date.tm_mday = day;
    date.tm_hour = when->wHour;
    date.tm_min = when->wMinute;
    return timegm(&date) + (time_t)bias * 60;
}

/* The kept zone's bias in minutes (UTC = local time + bias) at the given UTC time: the daylight bias from the daylight
 * date, given in standard time, to the standard date, given in daylight time. */
static int32_t bias_at(time_t utc)
{
    int32_t bias = zone.Bias + zone.StandardBias;
    if (zone.DaylightDate.wMonth) {
        time_t local = utc - (time_t)bias * 60;
        struct tm date;
        gmtime_r(&local, &date);
        time_t start = transition(&zone.DaylightDate, date.tm_year + 1900, bias);
        time_t end = transition(&zone.StandardDate, date.tm_year + 1900, zone.Bias + zone.DaylightBias);
        if (start < end ? utc >= start && utc < end : utc >= start || utc < end) {
            bias = zone.Bias + zone.DaylightBias;
        }
    }
    return bias;
}

/* Local time as UTC plus the kept zone's bias, or the machine's local time while no zone was set. */
void GetLocalTime(SYSTEMTIME *out)
{
    time_t now = time(NULL) + offset;
    struct tm local;
    if (zone_set) {
        now -= (time_t)bias_at(now) * 60;
        gmtime_r(&now, &local);
    } else {
        localtime_r(&now, &local);
    }
    out->wYear = (uint16_t)(local.tm_year + 1900);
    out->wMonth = (uint16_t)(local.tm_mon + 1);
    out->wDayOfWeek = (uint16_t)local.tm_wday;
    out->wDay = (uint16_t)local.tm_mday;
    out->wHour = (uint16_t)local.tm_hour;
    out->wMinute = (uint16_t)local.tm_min;
    out->wSecond = (uint16_t)local.tm_sec;
    out->wMilliseconds = 0;
}

int SetLocalTime(const SYSTEMTIME *in)
{
    struct tm local = {0};
    local.tm_year = in->wYear - 1900;
    local.tm_mon = in->wMonth - 1;
    local.tm_mday = in->wDay;
    local.tm_hour = in->wHour;
    local.tm_min = in->wMinute;
    local.tm_sec = in->wSecond;
    local.tm_isdst = -1;
    time_t wanted = mktime(&local);
    if (zone_set) {
        wanted = timegm(&local);
        wanted += (time_t)bias_at(wanted + (time_t)(zone.Bias + zone.StandardBias) * 60) * 60;
    }
    if (wanted == (time_t)-1) {
        errno = 87; /* ERROR_INVALID_PARAMETER */
        return 0;
    }
    offset = wanted - time(NULL);
    errno = 0;
    return 1;
}

uint32_t GetDynamicTimeZoneInformation(DYNAMIC_TIME_ZONE_INFORMATION *out)
{
    *out = zone;
    errno = 0;
    return 0; /* TIME_ZONE_ID_UNKNOWN */
}

int SetDynamicTimeZoneInformation(const DYNAMIC_TIME_ZONE_INFORMATION *in)
{
    zone = *in;
    zone_set = 1;
    errno = 0;
    return 1;
}

/* The zone without its key name, as TIME_ZONE_INFORMATION gives it (the start of the dynamic structure). */
int SetTimeZoneInformation(const void *in)
{
    memset(&zone, 0, sizeof zone);
    memcpy(&zone, in, offsetof(DYNAMIC_TIME_ZONE_INFORMATION, TimeZoneKeyName));
    zone_set = 1;
    errno = 0;
    return 1;
}
