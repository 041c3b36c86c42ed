/*
 * Extends the sensor parameter contract with a command name, CmdName.
 */
namespace HmsModule
{
    public interface ISerialSensor : IRmsSensorParam
    {
        string CmdName { get; set; }
    }
}
