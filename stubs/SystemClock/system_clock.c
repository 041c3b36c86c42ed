/*
 * Stand-in for the operating system's clock and time zone as kernel32.dll/advapi32.dll show them to TimeConfig.
 * Mono maps those DLL names to this library (TimeConfigModuleLibrary.dll.config). Setting the clock keeps the
 * difference from this machine's real time, and setting the time zone keeps the zone given, whose bias then makes the
 * local time; both last for the life of the process. This machine's clock and zone are never changed.
 */
#define _DEFAULT_SOURCE
#include <errno.h>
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

/* Local time as UTC plus the kept zone's bias, or the machine's local time while no zone was set. */
void GetLocalTime(SYSTEMTIME *out)
{
    time_t now = time(NULL) + offset;
    struct tm local;
    if (zone.TimeZoneKeyName[0]) {
        now -= (time_t)zone.Bias * 60;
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
    time_t wanted = zone.TimeZoneKeyName[0] ? timegm(&local) + (time_t)zone.Bias * 60 : mktime(&local);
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
    errno = 0;
    return 1;
}
