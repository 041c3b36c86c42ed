/*
 * Event data that carries the caller-supplied userData object to timer callback handlers.
 */
using System;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer.Services
{
    public class TimerCallbackEventArgs : EventArgs
    {
        public object userData { get; set; }
    }
}
