/*
 * Serial flow control choices: none, RTS/CTS, DTR/DSR or XON/XOFF.
 */
namespace SharedTypes
{
    public enum Rs232FlowControl
    {
        None = 0,
        RtsCts = 1,
        DtrDsr = 2,
        XonXoff = 3
    }
}
