/*
 * Reads and sets mute and master volume on the default multimedia playback endpoint through Core
 * Audio, showing volume as an integer percentage.
 */
using CoreAudioApi;

namespace SoundConfigModuleLibrary
{
    public class SoundController : ISoundController
    {
        private readonly MMDevice Device;

        public SoundController()
        {
            var deviceEnumerator = new MMDeviceEnumerator();
            // The device is picked once here, so later changes of default device are not followed.
            Device = deviceEnumerator.GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eMultimedia);
        }

        public bool Muted
        {
            get { return Device.AudioEndpointVolume.Mute; }
            set { Device.AudioEndpointVolume.Mute = value; }
        }

        public int Volume
        {
            // The 0.0–1.0 scalar is scaled and truncated, so 0.456 gives 45.
            get { return (int) (Device.AudioEndpointVolume.MasterVolumeLevelScalar*100); }
            // Divides by 100 to get back a scalar, so 45 becomes 0.45f.
            set { Device.AudioEndpointVolume.MasterVolumeLevelScalar = value/100f; }
        }
    }
}
