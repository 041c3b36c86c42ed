/*
 * Enumerations of RS-232 style port settings: data bits, overall and per-signal flow control, line
 * mode, parity and stop bits.
 */
namespace SharedTypes
{
    /// <summary>
    /// Each value equals its bit count, so casting Seven to int gives 7.
    /// </summary>
    public enum Rs232DataBits
    {
        Four = 4,
        Five = 5,
        Six = 6,
        Seven = 7,
        Eight = 8
    }

    public enum Rs232FlowControl
    {
        None,
        RtsCts,
        DtrDsr,
        XonXoff
    }

    /// <summary>
    /// Default is listed first in each per-signal enum, so it takes the value 0.
    /// </summary>
    public enum Rs232FlowControlDtr
    {
        Default,
        Disable,
        Enable,
        Handshake
    }

    public enum Rs232FlowControlRts
    {
        Default,
        Disable,
        Enable,
        Handshake,
        Toggle
    }

    public enum Rs232FlowControlXonXoff
    {
        Default,
        Disable,
        Input,
        Output,
        InputOutput
    }

    public enum Rs232Mode
    {
        Rs232,
        Rs422,
        Rs423,
        Rs485
    }

    /// <summary>
    /// Default takes 0 and None 1, unlike SerialParity, where None is 0.
    /// </summary>
    public enum Rs232Parity
    {
        Default,
        None,
        Odd,
        Even,
        Mark,
        Space
    }

    /// <summary>
    /// The numeric value equals the stop-bit count, e.g. Two is 2.
    /// </summary>
    public enum Rs232StopBits
    {
        None,
        One,
        Two
    }

}
