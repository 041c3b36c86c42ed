/*
 * Tracks a ping: not known, running, succeeded, or which step failed.
 */
namespace SharedTypes
{
    public enum NetworkPingStatus
    {
        Unknown,
        Pinging,
        Success,
        FailureToResolveHost,
        FailureToPing
    }
}
