/*
 * Contract for reading and writing a mute flag and an integer volume.
 */
namespace SoundConfigModuleLibrary
{
    public interface ISoundController
    {
        bool Muted { get; set; }
        int Volume { get; set; }
    }
}
