/*
 * Passes mute and volume reads and writes straight through to an ISoundController that Unity
 * injects into the Dependency property.
 */
using Unity;

namespace SoundConfigModuleLibrary
{
    public class SoundConfigModule
    {
        /// <summary>
        /// Set by Unity property injection, and Muted and Volume use it without a check.
        /// </summary>
        [Dependency]
        public ISoundController SoundController { get; set; }

        public bool Muted
        {
            get { return SoundController.Muted; }
            set { SoundController.Muted = value; }
        }

        public int Volume
        {
            get { return SoundController.Volume; }
            set { SoundController.Volume = value; }
        }
    }
}
