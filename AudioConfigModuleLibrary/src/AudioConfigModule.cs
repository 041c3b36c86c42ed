/*
 * Exposes audio settings as properties that forward to two injected controllers: device selection
 * goes to IDeviceController, and volume and mute go to IAudioController. Writes to Volume are
 * clamped into the controller's own range. VolumePercent maps between 0 to 100 and that range
 * through the private helpers below. Both controllers are set by Unity property injection, so
 * every property needs the container to have built the instance first.
 */
using System;
using ConfigModuleUtilsLibrary;
using ConfigModuleUtilsLibrary.Registry;
using Unity;

namespace AudioConfigModuleLibrary
{
    public class AudioConfigModule
    {
        /// <summary>
        /// Gets or sets the <see cref="IAudioController"/> used in this module.
        /// </summary>
        [Dependency]
        public IAudioController AudioController { get; set; }

        [Dependency]
        public IDeviceController DeviceController { get; set; }

        public string ActiveDevice
        {
            get
            {
                return DeviceController.ActiveDevice;
            }

            set
            {
                DeviceController.ActiveDevice = value;
            }
        }

        public string DeviceNames
        {
            get
            {
                return DeviceController.DeviceNames;
            }
        }

        public int MaxVolume
        {
            get
            {
                return AudioController.MaxVolume;
            }
        }

        public int MinVolume
        {
            get
            {
                return AudioController.MinVolume;
            }
        }

        public bool Muted
        {
            get
            {
                return AudioController.Muted;
            }

            set
            {
                AudioController.Muted = value;
            }
        }

        public int Volume
        {
            get
            {
                return AudioController.Volume;
            }

            set
            {
                // Clamps before writing, so with a range of 0..100 a value of 150 is stored as 100
                // and -5 is stored as 0.
                AudioController.Volume = Math.Min(Math.Max(value, AudioController.MinVolume), AudioController.MaxVolume);
            }
        }

        public int VolumePercent
        {
            get
            {
                return ValueToPerc(Volume, AudioController.MinVolume, AudioController.MaxVolume);
            }

            set
            {
                // The converted value goes through the Volume setter, so it is clamped a second
                // time before it reaches the controller.
                Volume = PercToValue(value, AudioController.MinVolume, AudioController.MaxVolume);
            }
        }

        private static int MinMax(int inValue, int inMin, int inMax)
        {
            // Returns the clamped value as an offset from inMin, so MinMax(150, 0, 100) gives 100
            // and MinMax(30, 20, 80) gives 10.
            return Math.Min(Math.Max(inValue, inMin), inMax) - inMin;
        }

        private static int PercToValue(int inPerc, int inMin, int inMax)
        {
            // With a range of 0..65535, 50 percent gives 50 / 100 * 65535 + 0 = 32767.5, which the
            // cast truncates to 32767.
            return (int)((MinMax(inPerc, 0, 100) / 100f) * (inMax - inMin) + inMin);
        }

        private static int ValueToPerc(int inValue, int inMin, int inMax)
        {
            // The int cast truncates, so 32767 in a range of 0..65535 gives 49.99, which reads
            // back as 49.
            return (int)(((float)MinMax(inValue, inMin, inMax) / (float)(inMax - inMin)) * 100);
        }
    }
}
