namespace SharedTypes
{
    /// <summary>
    /// Ping lifecycle: Unknown, then Pinging, then one of the success or failure outcomes.
    /// </summary>
    public enum NetworkPingStatus
    {
        // Nothing has happened yet.
        Unknown,

        // We're attempting to ping an IP address
        Pinging,

        // Ping was successful.
        Success,

        // The host name could not be resolved.
        FailureToResolveHost,

        // The host was found, but the ping failed to reach the host. 
        FailureToPing,

        // The ping timed out or the host could not be reached.
        Unreachable,

        // The address was empty, or the ping failed in another way.
        Error
    }
}
