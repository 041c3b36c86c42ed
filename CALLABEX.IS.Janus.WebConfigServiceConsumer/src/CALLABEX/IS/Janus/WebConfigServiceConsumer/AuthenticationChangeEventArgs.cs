/*
 * Event data holding a single Authenticated flag for authentication change notifications.
 */
using System;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer
{
    public class AuthenticationChangeEventArgs : EventArgs
    {
        public bool Authenticated { get; set; }
    }
}
