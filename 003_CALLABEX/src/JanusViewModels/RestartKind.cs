namespace JanusViewModels
{
    /// <summary>
    /// Values are fixed numbers, so keep them stable if they are stored or sent.
    /// </summary>
    public enum RestartKind
    {
        None = 0,
        Soft = 1,
        Hard = 2,
    }
}
