/*
 * Stand-in for the sound device as Windows' dsound.dll and winmm.dll show it to the audio module (AudioConfigModuleLibrary). Mono maps the
 * two DLL names to this library (AudioConfigModuleLibrary.dll.config).
 * - DirectSoundEnumerateA lists "Primary Sound Driver" and then the devices named in the environment variable
 *   DSOUND_DEVICES (';'-separated), by default one "Speakers (Realtek HD Audio output)".
 * - The mixer has one speakers line with a volume control (0..65535) and a mute control; their values are kept for the
 *   life of the process. No sound device of this machine is touched.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef int (*enum_callback)(void *guid, const char *description, const char *module, void *context);

void DirectSoundEnumerateA(enum_callback callback, void *context)
{
    const char *list = getenv("DSOUND_DEVICES");
    char devices[1024];
    strncpy(devices, list ? list : "Speakers (Realtek HD Audio output)", sizeof devices - 1);
    devices[sizeof devices - 1] = 0;
    static uint8_t guids[16][16];
    if (!callback(NULL, "Primary Sound Driver", "", context))
        return;
    int index = 0;
    for (char *name = strtok(devices, ";"); name && index < 16; name = strtok(NULL, ";"), index++) {
        memset(guids[index], 0, 16);
        guids[index][0] = (uint8_t)(index + 1);
        if (!callback(guids[index], name, "stand-in.sys", context))
            return;
    }
}

#pragma pack(push, 1)
typedef struct {
    uint32_t cbStruct, dwDestination, dwSource, dwLineID, fdwLine;
    uintptr_t dwUser;
    uint32_t dwComponentType, cChannels, cConnections, cControls;
    char szShortName[16], szName[64];
    uint32_t dwType, dwDeviceID;
    uint16_t wMid, wPid;
    uint32_t vDriverVersion;
    char szPname[32];
} MIXERLINE;

typedef struct {
    uint32_t cbStruct, dwControlID, dwControlType, fdwControl, cMultipleItems;
    char szShortName[16], szName[64];
    int32_t lMinimum, lMaximum;
    uint32_t dwReserved[4];
    uint32_t cSteps, dwMetricsReserved[5];
} MIXERCONTROL;

typedef struct {
    uint32_t cbStruct, dwLineID, dwControl, cControls, cbmxctrl;
    MIXERCONTROL *pamxctrl;
} MIXERLINECONTROLS;

typedef struct {
    uint32_t cbStruct, dwControlID, cChannels;
    uintptr_t hwndOwner;
    uint32_t cbDetails;
    uint32_t *paDetails;
} MIXERCONTROLDETAILS;
#pragma pack(pop)

#define SPEAKERS 4
#define VOLUME 0x50030001u
#define MUTE 0x20010002u
#define MIXERR_INVALLINE 1024
#define MIXERR_INVALCONTROL 1025

static uint32_t volume = 65535, muted = 0;

uint32_t mixerOpen(uintptr_t *mixer, uint32_t id, uintptr_t callback, uintptr_t instance, uint32_t flags)
{
    *mixer = 1;
    return 0;
}

uint32_t mixerClose(uintptr_t mixer)
{
    return 0;
}

uint32_t mixerGetLineInfoA(uintptr_t mixer, MIXERLINE *line, uint32_t flags)
{
    if (line->dwComponentType != SPEAKERS)
        return MIXERR_INVALLINE;
    line->dwLineID = 1;
    line->cChannels = 1;
    line->cControls = 2;
    strcpy(line->szName, "Speakers");
    return 0;
}

uint32_t mixerGetLineControlsA(uintptr_t mixer, MIXERLINECONTROLS *controls, uint32_t flags)
{
    if (controls->dwLineID != 1 || (controls->dwControl != VOLUME && controls->dwControl != MUTE))
        return MIXERR_INVALCONTROL;
    MIXERCONTROL *control = controls->pamxctrl;
    control->dwControlID = controls->dwControl == VOLUME ? 1 : 2;
    control->dwControlType = controls->dwControl;
    control->lMinimum = 0;
    control->lMaximum = controls->dwControl == VOLUME ? 65535 : 1;
    return 0;
}

uint32_t mixerGetControlDetailsA(uintptr_t mixer, MIXERCONTROLDETAILS *details, uint32_t flags)
{
    if (details->dwControlID != 1 && details->dwControlID != 2)
        return MIXERR_INVALCONTROL;
    *details->paDetails = details->dwControlID == 1 ? volume : muted;
    return 0;
}

uint32_t mixerSetControlDetails(uintptr_t mixer, MIXERCONTROLDETAILS *details, uint32_t flags)
{
    if (details->dwControlID == 1)
        volume = *details->paDetails > 65535 ? 65535 : *details->paDetails;
    else if (details->dwControlID == 2)
        muted = *details->paDetails ? 1 : 0;
    else
        return MIXERR_INVALCONTROL;
    return 0;
}
