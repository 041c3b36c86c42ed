/*
 * Settings for the serial DTR line, with Default as zero.
 */
namespace SharedTypes
{
    public enum Rs232FlowControlDtr
    {
        Default = 0,
        Disable = 1,
        Enable = 2,
        Handshake = 3
    }
}
