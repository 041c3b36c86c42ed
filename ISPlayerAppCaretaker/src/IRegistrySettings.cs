using System;

namespace ISPlayerAppCaretaker
{
    /// <summary>
    /// One set of settings read from the registry; a copy is taken with Clone.
    /// </summary>
    public interface IRegistrySettings : ICloneable
    {
    }
}
