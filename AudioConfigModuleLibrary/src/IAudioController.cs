namespace AudioConfigModuleLibrary
{
    /// <summary>
    /// The master volume of the playback device, from MinVolume to MaxVolume.
    /// </summary>
    public interface IAudioController
    {
        int MaxVolume { get; }
        int MinVolume { get; }
        bool Muted { get; set; }
        int Volume { get; set; }
    }
}
