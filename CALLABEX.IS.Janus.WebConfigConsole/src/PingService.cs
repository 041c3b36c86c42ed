/*
 * Sends a ping for an address as the NetworkConfig module's Ping call through Execute, and turns
 * the reply into a PingResponse event.
 */
using System;
using CALLABEX.IS.Janus.WebConfigServiceConsumer;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;
using JanusViewModels;
using SharedTypes;

namespace CALLABEX.IS.Janus.WebConfigConsole
{
    /// <summary>
    /// Pings an address from the player, through the NetworkConfig module's Ping, and reports the status it answers.
    /// </summary>
    public class PingService : IPingService
    {
        private readonly IWebConfigServiceConsumer consumer;

        public PingService(IWebConfigServiceConsumer consumer)
        {
            this.consumer = consumer;
            // The handler stays subscribed for the consumer's lifetime and sees every Execute
            // reply of this consumer, not only pings.
            consumer.ExecuteCompleted += ConsumerExecuteCompleted;
        }

        public event EventHandler<NetworkPingEventArgs> PingResponse;

        public string CurrentUserName { get; set; }

        public void Ping(string address)
        {
            // The address goes out both as the parameter and as the tag.
            consumer.ExecuteAsync(CurrentUserName, "NetworkConfig", "Ping", address, address);
        }

        private void ConsumerExecuteCompleted(object sender, ExecuteCompletedEventArgs e)
        {
            // Failed calls and null results raise nothing; the result text is parsed
            // case-insensitively as a NetworkPingStatus name.
            if (e.Error == null && e.Result != null && PingResponse != null)
            {
                PingResponse(this, new NetworkPingEventArgs((NetworkPingStatus)Enum.Parse(typeof(NetworkPingStatus), e.Result.Result, true)));
            }
        }
    }
}
