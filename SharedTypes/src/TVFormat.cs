namespace SharedTypes
{
    /// <summary>
    /// Video standard of a local live media input, stored in the registry as its integer value.
    /// </summary>
    public enum TVFormat
    {
        NTSC
    }
}
