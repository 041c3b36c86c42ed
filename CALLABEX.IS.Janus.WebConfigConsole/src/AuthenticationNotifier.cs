using CALLABEX.IS.Janus.WebConfigServiceConsumer;

namespace CALLABEX.IS.Janus.WebConfigConsole
{
    /// <summary>
    /// The console's shared signed-in state: every view model built up by the application's container follows it.
    /// </summary>
    public class AuthenticationNotifier : IAuthenticationNotifier
    {
        private bool authenticated;

        public event AuthenticationChangeEventHandler AuthenticatedChange;

        public bool Authenticated
        {
            get
            {
                return authenticated;
            }
            set
            {
                authenticated = value;
                if (AuthenticatedChange != null)
                {
                    AuthenticatedChange(this, new AuthenticationChangeEventArgs { Authenticated = value });
                }
            }
        }
    }
}
