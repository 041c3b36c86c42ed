/*
 * Stand-in for the display device as Windows' setupapi.dll and advapi32.dll show it to the EDID reader (CALLABEX).
 * One monitor is present when the file named by the environment variable EDID_FILE can be read; its bytes are
 * the monitor's "EDID" registry value. Mono maps the two DLL names to this library (CALLABEX.dll.config).
 * Errors are passed as errno, which Mono hands to Marshal.GetLastWin32Error.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define ERROR_NO_MORE_ITEMS 259
#define REG_BINARY 3
#define REG_SZ 1

static long read_edid(uint8_t *data, uint32_t size)
{
    const char *path = getenv("EDID_FILE");
    FILE *file = path ? fopen(path, "rb") : NULL;
    if (!file)
        return -1;
    long length = (long)fread(data, 1, size, file);
    fclose(file);
    return length;
}

void *SetupDiGetClassDevsEx(void *guid, void *enumerator, void *parent, uint32_t flags, void *set, void *machine, void *reserved)
{
    errno = 0;
    return (void *)1;
}

int SetupDiEnumDeviceInfo(void *set, uint32_t index, void *data)
{
    uint8_t probe[1];
    if (index > 0 || read_edid(probe, sizeof probe) < 0) {
        errno = ERROR_NO_MORE_ITEMS;
        return 0;
    }
    errno = 0;
    return 1;
}

int SetupDiGetDeviceRegistryProperty(void *set, void *data, uint32_t property, uint32_t *type, uint8_t *buffer,
                                     uint32_t size, uint32_t *required)
{
    const char *text = property == 0 ? "Generic PnP Monitor" : property == 0xB ? "(Standard monitor types)"
                     : property == 0xC ? "EDID file monitor" : NULL;
    if (!text) {
        errno = 13;
        return 0;
    }
    uint32_t length = (uint32_t)strlen(text);
    *required = 2 * (length + 1);
    *type = REG_SZ;
    if (*required > size) {
        errno = 122;
        return 0;
    }
    memset(buffer, 0, *required);
    for (uint32_t i = 0; i < length; i++)
        buffer[2 * i] = (uint8_t)text[i]; /* UTF-16LE */
    errno = 0;
    return 1;
}

void *SetupDiOpenDevRegKey(void *set, void *data, uint32_t scope, uint32_t profile, uint32_t type, uint32_t access)
{
    errno = 0;
    return (void *)2;
}

uint32_t RegEnumValue(void *key, uint32_t index, char *name, uint32_t *name_length, void *reserved, uint32_t *type,
                      uint8_t *data, uint32_t *data_length)
{
    if (index > 0)
        return ERROR_NO_MORE_ITEMS;
    long length = read_edid(data, *data_length);
    if (length < 0)
        return ERROR_NO_MORE_ITEMS;
    strcpy(name, "EDID");
    *name_length = 4;
    *type = REG_BINARY;
    *data_length = (uint32_t)length;
    return 0;
}

int RegCloseKey(void *key)
{
    return 0;
}

int SetupDiDestroyDeviceInfoList(void *set)
{
    return 1;
}
