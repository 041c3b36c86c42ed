using System;

namespace SharedTypes
{
    /// <summary>
    /// Current time of the week option
    /// </summary>
    [Flags]
    public enum Days
    {
        /// <summary>
        /// Each day is one bit so days combine with |. DaysHelper maps bit n to digit n+1.
        /// </summary>
        None = 0,
        Monday = 1,
        Tuesday = 2,
        Wednesday = 4,
        Thursday = 8,
        Friday = 16,
        Saturday = 32,
        Sunday = 64
    }
}
