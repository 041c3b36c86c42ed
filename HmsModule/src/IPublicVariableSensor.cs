/*
 * Extends the sensor parameter contract with a variable name, VarName.
 */
namespace HmsModule
{
    using HealthMonitoringService;
    public interface IPublicVariableSensor : IRmsSensorParam
    {
        string VarName { get; set; }
    }
}
