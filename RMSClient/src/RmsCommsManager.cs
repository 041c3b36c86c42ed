/*
 * Drives the client's connection to the server as a state machine keyed by strings. Initialize
 * registers one method per state and then the transition table, so it has to run before Start.
 * Start enters INIT, whose method checks the configuration and fires DISABLE or ENABLE. From
 * OFFLINE a randomized one-shot timer fires CONNECT. The connect states then query server info,
 * register the gateway and look up the location in turn, each firing SUCCESS, FAIL or a
 * registration event that the machine turns into the next state. Each state method runs on entry
 * to its state, so the chain unfolds as nested TriggerEvent calls.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RMSClient.XMLStructs;

namespace RMSClient
{
    public class RmsCommsManager : RmsBase
    {
        /// <summary>
        /// Each method here is stored as the state's ExitMethod, which SetCurrentState runs right
        /// after the state becomes current. A null method means the state just waits for the next
        /// event; CONNECT-FAIL and REINITIALIZE leave only through their automatic transitions.
        /// </summary>
        public override void Initialize()
        {
            StateMachine.AddState(RmsConnectionState.INIT, InitState);
            StateMachine.AddState(RmsConnectionState.DISABLED, null);
            StateMachine.AddState(RmsConnectionState.OFFLINE, OfflineState);
            StateMachine.AddState(RmsConnectionState.CONNECT_SERVER, ConnectServerState);
            StateMachine.AddState(RmsConnectionState.CONNECT_CLIENT, ConnectClientState);
            StateMachine.AddState(RmsConnectionState.CONNECT_LOCATION, ConnectLocationState);
            StateMachine.AddState(RmsConnectionState.CONNECT_FAIL, null);
            StateMachine.AddState(RmsConnectionState.ONLINE, OnlineRegOrUnRegStateInvoke);
            StateMachine.AddState(RmsConnectionState.ONLINE_UNREGISTERED, OnlineRegOrUnRegStateInvoke);
            StateMachine.AddState(RmsConnectionState.REINITIALIZE, null);
            // SetupTransitions looks states up to attach automatic transitions, so it has to come
            // after every AddState.
            StateMachine.SetupTransitions();
        }

        public void Start()
        {
            // Sets the state directly rather than through an event, so no transition is needed out
            // of the initial empty state; entering INIT runs InitState.
            StateMachine.SetCurrentState(RmsConnectionState.INIT);
        }

        public void Stop()
        {
            // DISCONNECT has transitions only from the connect and online states, all leading to
            // OFFLINE, whose method schedules a reconnect as on any other entry to OFFLINE. From
            // INIT, OFFLINE or DISABLED no transition matches and the state machine just logs an
            // error.
            StateMachine.TriggerEvent(RmsConnectionEvent.DISCONNECT);
        }

        private void InitState()
        {
            // A missing configuration, a disabled flag or an empty server URL each send the
            // machine to DISABLED, which has no method and no outgoing transitions in the table.
            if (Configuration == null)
            {
                StateMachine.TriggerEvent(RmsConnectionEvent.DISABLE);
                return;
            }
            if (!Configuration.Enabled)
            {
                StateMachine.TriggerEvent(RmsConnectionEvent.DISABLE);
                return;
            }
            if (string.IsNullOrEmpty(Configuration.ServerUrl))
            {
                StateMachine.TriggerEvent(RmsConnectionEvent.DISABLE);
                return;
            }
            StateMachine.TriggerEvent(RmsConnectionEvent.ENABLE);
        }

        private void ConnectServerState()
        {
            // The server query runs on a separate task, so entering CONNECT-SERVER returns at once
            // and SUCCESS or FAIL is fired later from that task.
            Task.Factory.StartNew(ASyncConnectServerState);
        }

        private void ASyncConnectServerState()
        {
            RmsCommandResult result = RmsCommands.GetServerInfo(Client);
            if (result.Success())
            {
                StateMachine.TriggerEvent(RmsConnectionEvent.SUCCESS);
            }
            else
            {
                Logger.Log.Error(result.WebException + " [HTTP " + result.HTTPResult + "]");
                StateMachine.TriggerEvent(RmsConnectionEvent.FAIL);
            }
        }

        private void ConnectClientState()
        {
            // Counts the attempt before registering. OfflineState compares this count with
            // RetryAttemptCount to choose the longer back-off, and ConnectLocationState resets it
            // once the location lookup gets an answer.
            Client.AddConnectionAttempt();
            if (RmsCommands.RegisterClientGateway(Client).Success())
            {
                StateMachine.TriggerEvent(RmsConnectionEvent.SUCCESS);
            }
            else
            {
                StateMachine.TriggerEvent(RmsConnectionEvent.FAIL);
            }
        }

        private void ConnectLocationState()
        {
            RmsCommandResult result = RmsCommands.GetLocation(Client);
            if (result.Success())
            {
                Client.ResetConnectionAttempt();
                StateMachine.TriggerEvent(RmsConnectionEvent.CLIENT_REGISTERED);
                return;
            }
            // A not-found answer still counts as reaching the server: the attempt count is reset
            // and the machine goes to ONLINE-UNREGISTERED instead of failing.
            if (result.NotFound())
            {
                Client.ResetConnectionAttempt();
                StateMachine.TriggerEvent(RmsConnectionEvent.CLIENT_NOT_REGISTERED);
                return;
            }
            // Any other result, a response failure or a transport error, fires FAIL so the
            // machine leaves CONNECT-LOCATION.
            StateMachine.TriggerEvent(RmsConnectionEvent.FAIL);
        }

        private void OfflineState()
        {
            // Random.Next excludes its upper bound, so with MAX_RETRY_DELAY at 120 the jitter is 1
            // to 119 seconds.
            Random random = new Random();
            int retryIn = random.Next(1, RmsConsts.MAX_RETRY_DELAY);
            // Example: with RetryAttemptCount 3, the fourth attempt makes the count 4 > 3, and the
            // delay becomes 301 to 419 seconds. Before that, with RetryIntervalSecs 30, it is 31
            // to 149 seconds.
            if (Client.ConnectAttemptCount() > Client.Configuration.RetryAttemptCount)
            {
                retryIn = retryIn + RmsConsts.MAX_SETBACK_DELAY;
            }
            else
            {
                retryIn = retryIn + Client.Configuration.RetryIntervalSecs;
            }
            TimerCallback timerDelegate = Reconnect;
            RmsUtils.TimerObj timerObj = new RmsUtils.TimerObj();
            // This is a one-shot timer: a period of -1 disables repeats, and the delay is
            // converted to milliseconds. The timer is stored in the state object so Reconnect can
            // dispose the timer that fired it.
            Timer tm = new Timer(timerDelegate, timerObj, retryIn * 1000, -1);
            timerObj.TimerReference = tm;
        }
        
        private void Reconnect(object timerObj)
        {
            ((RmsUtils.TimerObj)timerObj).TimerReference.Dispose();
            // Takes OFFLINE to CONNECT-SERVER. If the machine has left OFFLINE by the time the
            // timer fires, no transition matches and only an error is logged.
            StateMachine.TriggerEvent(RmsConnectionEvent.CONNECT);
        }

        private void OnlineRegOrUnRegStateInvoke()
        {
            // Shared by ONLINE and ONLINE-UNREGISTERED, so nothing here depends on which of the
            // two was entered.
            HeartbeatManager.OnlineRegOrUnRegStateInvoke();
            AssetManager.OnlineRegOrUnRegStateInvoke();
            Client.GatewayRegistered();
        }

        public RmsCommandResult SynchronizeDateTime()
        {
            // Returns the raw command result and sets nothing; callers decide whether to apply the
            // time.
            return RmsCommands.SyncDateTime(Client);
        }
    }
}
