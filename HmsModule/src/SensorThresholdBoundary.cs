/*
 * Selects which side of a threshold counts: above, below or either.
 */
namespace HmsModule
{
    public enum SensorThresholdBoundary
    {
        Over,
        Under,
        Both
    }
}
