using System;
using System.Runtime.InteropServices;

namespace LanneLor.TV.Hardware
{
    /// <summary>
    /// Checks whether the computer has a sound output device.
    /// </summary>
    public class Capabilities
    {
        [DllImport("winmm.dll", SetLastError = true)]
        public static extern Int32 waveOutGetNumDevs();

        /// <summary>
        /// Determnies whether the sound card is available or no 
        /// </summary>
        /// <returns>True is the sound crad is present false if not</returns>
        public static Boolean SoundCardPresent()
        {
            // waveOutGetNumDevs counts waveform output devices; a count of zero means no sound
            // output.
            Int32 NumOfAudioDevices = waveOutGetNumDevs();
            return NumOfAudioDevices > 0;
        }
    }
}
