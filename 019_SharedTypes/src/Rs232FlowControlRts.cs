/*
 * Settings for the serial RTS line, with Default as zero, including Toggle.
 */
namespace SharedTypes
{
    public enum Rs232FlowControlRts
    {
        Default = 0,
        Disable = 1,
        Enable = 2,
        Handshake = 3,
        Toggle = 4
    }
}
