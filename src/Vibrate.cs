/*
 * Drives the vibration motor through NLedSetDevice on LED number 1, switching it on or off.
 * PlaySync takes alternating on and off durations in milliseconds and blocks the calling thread
 * with Thread.Sleep between them, always ending with the motor off. A pattern of 100, 50, 100
 * vibrates for 100 ms, pauses 50, vibrates 100, then stops.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace MyStopWatch
{
    public static class Vibrate
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct NLED_SETTINGS_INFO_INTERNAL
        {
            public int LedNum;
            public int OffOnBlink;
            public int TotalCycleTime;
            public int OnTime;
            public int OffTime;
            public int MetaCycleOn;
            public int MetaCycleOff;
        }

        [DllImport("Coredll", EntryPoint = "NLedSetDevice")]
        private static extern bool NLedSetDevice(
            int deviceId,
            ref NLED_SETTINGS_INFO_INTERNAL info
            );

        /// <summary>
        /// Fills only the LED number and on/off state; the other fields stay zero.
        /// </summary>
        private static void SetVibrate(bool state)
        {
            var ledSettingsInfoInternal = new NLED_SETTINGS_INFO_INTERNAL();
            ledSettingsInfoInternal.LedNum = 1;
            ledSettingsInfoInternal.OffOnBlink = state ? 1 : 0;
            const int NLED_SETTINGS_INFO_ID = 2;
            NLedSetDevice(NLED_SETTINGS_INFO_ID, ref ledSettingsInfoInternal);
        }

        /// <summary>
        /// Length in ms of the vibration on a press. extra.ini can change it.
        /// </summary>
        public static byte TempoVibrazione = 30;

        /// <summary>
        /// One vibration of TempoVibrazione ms when vibra is true; nothing otherwise.
        /// </summary>
        public static void PlaySync(bool vibra)
        {
            if (vibra)
            {
                PlaySync(TempoVibrazione);
            }
        }

        public static void PlaySync(params int[] millisecondPattern)
        {
            try
            {
                // Even positions switch on and odd positions switch off, each held for its
                // duration.
                for (int i = 0; i < millisecondPattern.Length; i++)
                {
                    SetVibrate(i % 2 == 0);
                    Thread.Sleep(millisecondPattern[i]);
                }
                // Any exception is ignored, so a failing device call ends the pattern quietly.
                SetVibrate(false);
            }
            catch (Exception)
            {
                //Do nothing
            }

        }
    }
}
