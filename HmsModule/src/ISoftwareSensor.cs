/*
 * Combines threshold checks with sensor parameters and adds a Process name.
 */
namespace HmsModule
{
    using HealthMonitoringService;
    public interface ISoftwareSensor : IThresholdSensor, IRmsSensorParam
    {
        string Process { get; set; }
    }
}
