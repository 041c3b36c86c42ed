/*
 * Names power actions by fixed integer codes; Suspend and Hibernate are negative.
 */
namespace SharedTypes
{
    public enum PowerOptions
    {
        LogOff = 0,
        PowerOff = 8,
        Reboot = 2,
        ShutDown = 1,
        Suspend = -1,
        Hibernate = -2
    }
}
