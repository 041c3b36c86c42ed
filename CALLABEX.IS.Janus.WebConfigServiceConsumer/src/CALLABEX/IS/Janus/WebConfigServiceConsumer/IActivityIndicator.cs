namespace CALLABEX.IS.Janus.WebConfigServiceConsumer
{
    #region Event handlers
    /// <summary>
    /// Signature for handlers of AuthenticatedChange; receives the sender and the new
    /// authentication details.
    /// </summary>
    public delegate void AuthenticationChangeEventHandler(object sender, AuthenticationChangeEventArgs e);
    #endregion

    /// <summary>
    /// Allows an object to expose and announce its authentication state.
    /// </summary>
    public interface IAuthenticationNotifier
    {
        /// <summary>
        /// Writable, so the implementer decides whether setting it raises AuthenticatedChange.
        /// </summary>
        bool Authenticated { get; set; }

        #region Events
        event AuthenticationChangeEventHandler AuthenticatedChange;
        #endregion
    }
}
