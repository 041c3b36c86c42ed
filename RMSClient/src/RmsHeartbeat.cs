/*
 * Polls the server for pending client messages on a repeating timer once the connection is online.
 * OnlineRegOrUnRegStateInvoke syncs the clock and starts the timer. Each tick either stops the
 * timer when the client is offline or, if no poll is running, fetches messages, executes them when
 * the client is registered, deletes them on the server and passes them to the client. A
 * reinitialize message hands off to Client.Reinitialize and stops the timer, and repeated failed
 * polls fire FAIL on the state machine. Starting and stopping the timer share one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RMSClient.XMLStructs;
using Location = RMSClient.XMLStructs.Location;

namespace RMSClient
{
    public class RmsHeartbeat : RmsBase
    {
        private TimerCallback timerDelegate;
        private readonly object lockobj = new object();
        /// <summary>
        /// Created once and reused for every start; only its TimerReference changes, and it is
        /// swapped and cleared under lockobj.
        /// </summary>
        private readonly RmsUtils.TimerObj timerObj;
        private RmsMessageProcessor messageProcessor;
        /// <summary>
        /// Counts failed polls across ticks. A successful poll does not reset it, so FAIL fires on
        /// the sixth failure since the count was last cleared.
        /// </summary>
        private int Failcount;

        /// <summary>
        /// Set for the length of one poll, so timer ticks that arrive meanwhile skip fetching
        /// instead of overlapping it.
        /// </summary>
        private bool Busy { get; set; }

        public RmsHeartbeat()
        {
            timerObj = new RmsUtils.TimerObj();
            Busy = false;
        }

        public override void Initialize()
        {
            base.Initialize();
            messageProcessor = new RmsMessageProcessor();
        }

        public void OnlineRegOrUnRegStateInvoke()
        {
            Client.ResetLocationHotListCount();
            SynchronizeDateTime();
            lock (lockobj)
            {
                timerDelegate = RegisteredHeartbeatTimerPoll;
                // The first tick comes after 100 ms and then every HeatbeartInterval seconds; for
                // example, an interval of 30 gives a period of 30000 ms.
                Timer tm = new Timer(timerDelegate, timerObj, 100, Client.Configuration.HeatbeartInterval * 1000);
                timerObj.TimerReference = tm;
            }
        }

        private void RegisteredHeartbeatTimerPoll(object obj)
        {
            // Going offline ends polling here: the timer is disposed until the next online entry
            // starts a new one.
            if (Client.IsOffline())
            {
                StopTimerInLock();
                return;
            }

            if (!Busy)
            {
                RetrievePendingMessages();
            }
        }


        private void StopTimerInLock()
        {
            lock (lockobj)
            {
                if (timerObj.TimerReference != null)
                {
                    timerObj.TimerReference.Dispose();
                }
                timerObj.TimerReference = null;
            }
        }

        private void RetrievePendingMessages()
        {
            Busy = true;

            // Registration is read once before fetching, so the whole batch is handled under the
            // same answer.
            bool registered = ClientRegistered();
            try
            {
                RmsCommandResult commandResult = RmsCommands.GetMessages(Client);
                // Needs both a successful call and no response failure. A successful call with no
                // response object does nothing.
                if (commandResult.Success() && !commandResult.ResponseFailure)
                {
                    if (commandResult.ResponseObject != null)
                    {
                        List<string> deleteMessageIds = new List<string>();
                        RmsMessages messages = (RmsMessages) commandResult.ResponseObject;
                        // Set when any message in the batch is a reinitialize command, wherever
                        // it appears in the batch.
                        bool reinitialize = false;
                        foreach (ClientMessage message in messages.Messages)
                        {
                            // Every message is queued for deletion whether or not it was executed.
                            // For an unregistered client, and for reinitialize messages, messages
                            // are only deleted; a timesync message also triggers a clock sync
                            // here.
                            bool isReinit = CheckForReinit(message);
                            reinitialize |= isReinit;
                            if (registered && !isReinit)
                            {
                                ExecuteMessageCommand(message);
                            }
                            deleteMessageIds.Add(message.Id);
                            CheckForTimeSync(message);
                        }

                        // Deletion happens before the payload event and before reinitializing, so
                        // a batch that holds a reinitialize message is still removed from the
                        // server.
                        DeleteMessages(deleteMessageIds);
                        if (registered) MessagesRecievedEvent(messages);

                        // The reinitialize branch returns before hotlist processing.
                        if (reinitialize)
                        {
                            ReinitializeAndStopTimer();
                            return;
                        }

                        if (registered && messages.HotlistCounts.Any())
                        {
                            ProcessHotlistCount(messages.HotlistCounts.ToList());
                        }
                    }
                }
                else
                {
                    Logger.Log.Error("Message Retrieval Error, retrying.");
                    Failcount++;
                    // Example: five failures leave Failcount at 5. The sixth makes it 6, which
                    // resets it to 0 and fires FAIL; from ONLINE or ONLINE-UNREGISTERED that leads
                    // to CONNECT-FAIL and then to OFFLINE.
                    if (Failcount > 5)
                    {
                        Failcount = 0;
                        Logger.Log.Error("Message Retrieval Error. Server Lost.");
                        StateMachine.TriggerEvent(RmsConnectionEvent.FAIL);
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are only logged and do not count toward Failcount. The finally block
                // still clears Busy so the next tick can poll.
                Logger.Log.Error("Heartbeat Error: " + e);
            }
            finally
            {
                Busy = false;
            }
        }
        private void CheckForTimeSync(ClientMessage message)
        {
            // An exact ordinal match, so a command that differs only in case is not treated as
            // timesync.
            if (string.CompareOrdinal(message.Command, RmsMessageCommandNames.timesync) == 0)
            {
                SynchronizeDateTime();
            }
        }
        private static bool CheckForReinit(ClientMessage message)
        {
            // Compares against the state name REINITIALIZE, which carries the same text as the
            // message command.
            return RmsUtils.SameString(message.Command, RmsConnectionState.REINITIALIZE);
        }

        private void ProcessHotlistCount(List<Location> hotlistCounts)
        {
        }

        private void ReinitializeAndStopTimer()
        {
            Client.Reinitialize();
            StopTimerInLock();
        }

        private void DeleteMessages(List<string> deleteMessageIds)
        {
            // An empty batch sends no delete request, and a failed delete is only logged.
            if (deleteMessageIds.Count == 0) return;
            RmsCommandResult deleteResult = RmsCommands.DeleteMessages(Client, deleteMessageIds.ToArray());
            if (!deleteResult.Success())
            {
                Logger.Log.Error("Delete Messages Failure");
            }
        }

        private void ExecuteMessageCommand(ClientMessage message)
        {
            messageProcessor.Execute(Container, message);
        }

        private bool ClientRegistered()
        {
            return Client.IsRegistered();
        }

        private void MessagesRecievedEvent(RmsMessages messages)
        {
            Client.HeartBeatPayloadMessage(messages.Messages.ToList());
        }

        public void SynchronizeDateTime()
        {
            // The server time is fetched before the offline and TimeSync checks, so the request is
            // made even when its result is then discarded.
            RmsCommandResult result = CommsManager.SynchronizeDateTime();
            if (Client.IsOffline() || !Configuration.TimeSync)
            {
                // probably do not want to set the datetime.
                Logger.Log.Info("Time Sync not possible currently, client offline or not configured to do so");
                return;
            }
            RmsDateTime dt = (RmsDateTime)result.ResponseObject;
            // A missing response object, as after a failed request, leaves the clock untouched.
            if (dt != null)
            {
                RmsUtils.SetDateTime(dt, Logger);
            }
        }
    }
}
