namespace JanusViewModels
{
    /// <summary>
    /// Values are fixed numbers, so keep them stable if they are stored or sent. The pages name their kind of restart:
    /// a restart of services or of the player application is a soft one, a restart of the system a hard one.
    /// </summary>
    public enum RestartKind
    {
        None = 0,
        Soft = 1,
        Hard = 2,
        NoRestart = None,
        NotRequired = None,
        none = None,
        ServicesRestart = Soft,
        BytmanApplication = Soft,
        Mcw = Soft,
        Reboot = Hard,
        BytmanSystem = Hard,
        System = Hard,
    }
}
