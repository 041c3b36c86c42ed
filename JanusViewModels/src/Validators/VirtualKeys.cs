namespace JanusViewModels.Validators
{
    /// <summary>
    /// Windows virtual-key codes of keys that have no Key value of their own.
    /// </summary>
    public enum VirtualKeys
    {
        OEMPlus = 0xBB,
        OEMMinus = 0xBD,
        OEMPeriod = 0xBE
    }
}
