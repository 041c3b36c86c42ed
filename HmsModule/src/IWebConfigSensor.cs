/*
 * Sensor contract naming a module and a web configuration parameter.
 */
namespace HmsModule
{
    public interface IWebConfigSensor : IRmsSensorParam
    {
        string Module { get; set; }

        string WebConfigParam { get; set; }
    }
}
