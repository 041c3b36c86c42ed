/*
 * Event data carrying one ping status, fixed at construction; NetLinxConfigViewModel reads it from
 * the ping service's PingResponse event.
 */
using System;
using SharedTypes;

namespace JanusViewModels
{
    public class NetworkPingEventArgs : EventArgs
    {
        private readonly NetworkPingStatus networkPingStatus;

        public NetworkPingEventArgs(NetworkPingStatus networkPingStatus)
        {
            this.networkPingStatus = networkPingStatus;
        }

        public NetworkPingStatus NetworkPingStatus
        {
            get
            {
                return this.networkPingStatus;
            }
        }
    }
}
