/*
 * Pings an address, reports replies through PingResponse, and holds a current user name.
 */
using System;

namespace JanusViewModels
{
    public interface IPingService
    {
        string CurrentUserName { get; set; }
        void Ping(string address);

        event EventHandler<NetworkPingEventArgs> PingResponse;

    }
}
