/*
 * Data bits per serial character; each value equals its bit count.
 */
namespace SharedTypes
{
    public enum Rs232DataBits
    {
        Four = 4,
        Five = 5,
        Six = 6,
        Seven = 7,
        Eight = 8
    }
}
