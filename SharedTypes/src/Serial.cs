/*
 * Enumerations of serial port settings, with one Hardware flow-control option in place of the
 * per-signal Rs232 choices.
 */
namespace SharedTypes
{
    public enum SerialDataBits
    {
        Four = 4,
        Five = 5,
        Six = 6,
        Seven = 7,
        Eight = 8
    }

    public enum SerialFlowControl
    {
        None,
        XonXoff,
        Hardware
    }

    public enum SerialMode
    {
        Rs232,
        Rs422,
        Rs423,
        Rs485
    }

    /// <summary>
    /// There is no Default member, so None is 0.
    /// </summary>
    public enum SerialParity
    {
        None,
        Odd,
        Even,
        Mark,
        Space
    }
}
