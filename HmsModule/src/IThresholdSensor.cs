/*
 * Sensor contract with threshold text, id, delta and boundary, plus a check counter that is
 * incremented, tested and reset.
 */
namespace HmsModule
{
    public interface IThresholdSensor : IRmsSensorParam
    {
        string Threshold { get; set; }

        string Id { get; set; }

        string Delta { get; set; }

        SensorThresholdBoundary GetBoundary();

        bool CheckCountMet();

        void IncCheckCount();

        void ResetCheckCount();

        bool CheckNotificationNeeded();
    }
}
