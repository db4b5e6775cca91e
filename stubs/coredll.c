/*
 * Stand-in for the phone's OS (Windows Mobile's coredll.dll), not the OS itself: only the calls
 * MyStopWatch makes. Each writes one line on stderr naming the call and its arguments, so a run
 * shows what the phone was asked to do, and returns success. The project's build makes it
 * libcoredll.so and Coredll beside the exe, found under the two names the code imports.
 * Strings arrive as Mono marshals them on this host, in UTF-8.
 */
#include <stdio.h>

/* Volume of the phone before the program sets one: half on both channels. */
static unsigned int volume = 0x80008000u;

int PowerPolicyNotify(int dwMessage, int dwData)
{
    fprintf(stderr, "PowerPolicyNotify(%d, %d)\n", dwMessage, dwData);
    return 1;
}

int PlaySound(const char *pszSound, void *hMod, int fdwSound)
{
    fprintf(stderr, "PlaySound(%s, 0x%08X)\n", pszSound ? pszSound : "null", (unsigned int)fdwSound);
    return 1;
}

int SetSystemPowerState(const char *psState, int StateFlags, int Options)
{
    fprintf(stderr, "SetSystemPowerState(%s, 0x%08X, 0x%08X)\n", psState ? psState : "null", (unsigned int)StateFlags, (unsigned int)Options);
    return 0;
}

int waveOutGetVolume(void *hwo, unsigned int *dwVolume)
{
    *dwVolume = volume;
    fprintf(stderr, "waveOutGetVolume(0x%08X)\n", volume);
    return 0;
}

int waveOutSetVolume(void *hwo, unsigned int dwVolume)
{
    volume = dwVolume;
    fprintf(stderr, "waveOutSetVolume(0x%08X)\n", volume);
    return 0;
}

/* Same fields, in the same order, as Vibrate's NLED_SETTINGS_INFO_INTERNAL. */
struct NLED_SETTINGS_INFO
{
    int LedNum;
    int OffOnBlink;
    int TotalCycleTime;
    int OnTime;
    int OffTime;
    int MetaCycleOn;
    int MetaCycleOff;
};

int NLedSetDevice(int nDeviceId, struct NLED_SETTINGS_INFO *info)
{
    fprintf(stderr, "NLedSetDevice(%d, led %d %s)\n", nDeviceId, info->LedNum, info->OffOnBlink ? "on" : "off");
    return 1;
}
