/*
 * Implements a small state machine driven by events and keyed by string state and event names.
 * States carry methods run around entry and an optional automatic follow-on state; transitions map
 * a start state and an event to an end state. TriggerEvent finds the matching transition and calls
 * SetCurrentState, which runs the new state's method and reports each change through
 * Client.StateChanged. State methods fire further events themselves, so one event can drive
 * several transitions through nested calls on the same stack, except where a method hands its work
 * to another task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace RMSClient
{
    public class RmsStateMachine : RmsBase
    {
        private readonly List<State> StateList = new List<State>();
        private readonly List<Transition> TransitionList = new List<Transition>();
        /// <summary>
        /// Starts empty, which matches no registered state, so the first SetCurrentState has no
        /// outgoing method to run.
        /// </summary>
        private string localcurrentState = String.Empty;

        public string CurrentState
        {
            get { return localcurrentState; }
            set
            {
                // Only a real change is reported; setting the same state again does not call
                // StateChanged.
                if (String.CompareOrdinal(localcurrentState, value) != 0)
                {
                    localcurrentState = value;
                    Client.StateChanged(CurrentState);
                }
            }
        }

        public void AddState(string state, StateMethod method)
        {
            // A repeated state name is ignored and keeps its first method. The method is stored as
            // ExitMethod, which SetCurrentState runs once the state is current.
            if (FindState(state) == null)
            {
                StateList.Add(new State { StateName = state, ExitMethod = method });
            }
        }

        private State FindState(string state)
        {
            // A linear search by name that returns null for an unknown state.
            return StateList.FirstOrDefault(v => v.StateName == state);                
        }

        public void AddTransition(Transition transition)
        {
            TransitionList.Add(transition);
        }

        public void TriggerEvent(string rmsConnectionEvent)
        {
            Transition transitionAct = null;

            // If several transitions match the current state and event, the last one added wins,
            // since each match overwrites the previous one.
            foreach (Transition transition in TransitionList.Where(transition => transition.StartState == CurrentState && transition.EventName == rmsConnectionEvent))
            {
                transitionAct = transition;
            }
            // An event with no transition from the current state is logged and otherwise ignored.
            if (transitionAct == null)
            {
                Logger.Log.Error("State Machine TriggerEvent Error");
                return;
            }
            SetCurrentState(transitionAct.EndState);
            // End states must be registered, or FindState returns null here. The check uses this
            // transition's end state even if the entered state's method has already moved the
            // machine on, and (auto) is then matched against whatever state is current. Example:
            // FAIL in CONNECT-SERVER enters CONNECT-FAIL, whose auto state is OFFLINE, so (auto)
            // moves on to OFFLINE.
            if (FindState(transitionAct.EndState).AutoState != string.Empty)
            {
                TriggerEvent("(auto)");
            }
        }

        private static bool ExecuteStateMethod(State state, bool entryCode, bool exitCode)
        {
            // A null state counts as success. Entry runs before exit, and the first failure stops
            // the rest.
            if (state != null)
            {
                if (entryCode && state.EntryMethod != null)
                {
                    if (!ExecuteStateMethod(state.EntryMethod))
                    {
                        return false;
                    }
                }
                if (exitCode && state.ExitMethod != null)
                {
                    if (!ExecuteStateMethod(state.ExitMethod))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private static bool ExecuteStateMethod(StateMethod method)
        {
            try
            {
                // Parallel.Invoke waits for the action to finish and wraps any exception it
                // throws, so a throwing state method becomes a false result instead of an
                // exception.
                Parallel.Invoke(() => method.Invoke());
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        public void SetCurrentState(string newState)
        {
            // Runs the outgoing state's EntryMethod before the switch. A failure is logged but
            // does not stop the transition.
            if (!ExecuteStateMethod(FindState(CurrentState), true, false))
            {
                Logger.Log.Error("State Transition Pre Error");
            }

            CurrentState = newState;
            // A failing method of the new state fires REINITIALIZE. That event has transitions
            // only from ONLINE and ONLINE-UNREGISTERED; from any other state it is just logged as
            // unmatched.
            if (!ExecuteStateMethod(FindState(newState), false, true))
            {
                Logger.Log.Error("State Transition Post Error");
                TriggerEvent(RmsConnectionEvent.REINITIALIZE);
            }
        }

        public void SetAutoTransition(string startState, string endState)
        {
            // The start state must already be added, since FindState returns null otherwise, so
            // SetupTransitions has to run after all AddState calls.
            FindState(startState).AutoState = endState;
            AddTransition(new Transition("(auto)", startState, endState));
        }

        public void SetupTransitions()
        {
            // CONNECT-FAIL and REINITIALIZE have no method and leave at once: failures go back to
            // OFFLINE, and reinitializing reconnects starting at CONNECT-SERVER.
            SetAutoTransition(RmsConnectionState.CONNECT_FAIL, RmsConnectionState.OFFLINE);
            SetAutoTransition(RmsConnectionState.REINITIALIZE, RmsConnectionState.CONNECT_SERVER);

            // From INIT, the configuration picks DISABLED or OFFLINE. The connect states then
            // advance on SUCCESS and drop to CONNECT-FAIL on FAIL, and DISCONNECT returns any
            // connect or online state to OFFLINE.
            AddTransition(new Transition(RmsConnectionEvent.DISABLE, RmsConnectionState.INIT, RmsConnectionState.DISABLED));
            AddTransition(new Transition(RmsConnectionEvent.ENABLE, RmsConnectionState.INIT, RmsConnectionState.OFFLINE));
            AddTransition(new Transition(RmsConnectionEvent.CONNECT, RmsConnectionState.OFFLINE, RmsConnectionState.CONNECT_SERVER));
            // An explicit FAIL out of CONNECT-FAIL also leads to OFFLINE, alongside the automatic
            // transition.
            AddTransition(new Transition(RmsConnectionEvent.FAIL, RmsConnectionState.CONNECT_FAIL, RmsConnectionState.OFFLINE));
            AddTransition(new Transition(RmsConnectionEvent.FAIL, RmsConnectionState.CONNECT_SERVER, RmsConnectionState.CONNECT_FAIL));
            AddTransition(new Transition(RmsConnectionEvent.SUCCESS, RmsConnectionState.CONNECT_SERVER, RmsConnectionState.CONNECT_CLIENT));
            AddTransition(new Transition(RmsConnectionEvent.DISCONNECT, RmsConnectionState.CONNECT_SERVER, RmsConnectionState.OFFLINE));
            AddTransition(new Transition(RmsConnectionEvent.FAIL, RmsConnectionState.CONNECT_CLIENT, RmsConnectionState.CONNECT_FAIL));
            AddTransition(new Transition(RmsConnectionEvent.SUCCESS, RmsConnectionState.CONNECT_CLIENT, RmsConnectionState.CONNECT_LOCATION));
            AddTransition(new Transition(RmsConnectionEvent.DISCONNECT, RmsConnectionState.CONNECT_CLIENT, RmsConnectionState.OFFLINE));
            AddTransition(new Transition(RmsConnectionEvent.FAIL, RmsConnectionState.CONNECT_LOCATION, RmsConnectionState.CONNECT_FAIL));
            AddTransition(new Transition(RmsConnectionEvent.CLIENT_NOT_REGISTERED, RmsConnectionState.CONNECT_LOCATION, RmsConnectionState.ONLINE_UNREGISTERED));
            AddTransition(new Transition(RmsConnectionEvent.CLIENT_REGISTERED, RmsConnectionState.CONNECT_LOCATION, RmsConnectionState.ONLINE));
            AddTransition(new Transition(RmsConnectionEvent.DISCONNECT, RmsConnectionState.CONNECT_LOCATION, RmsConnectionState.OFFLINE));
            AddTransition(new Transition(RmsConnectionEvent.FAIL, RmsConnectionState.ONLINE_UNREGISTERED, RmsConnectionState.CONNECT_FAIL));
            AddTransition(new Transition(RmsConnectionEvent.REINITIALIZE, RmsConnectionState.ONLINE_UNREGISTERED, RmsConnectionState.REINITIALIZE));
            AddTransition(new Transition(RmsConnectionEvent.DISCONNECT, RmsConnectionState.ONLINE_UNREGISTERED, RmsConnectionState.OFFLINE));
            AddTransition(new Transition(RmsConnectionEvent.FAIL, RmsConnectionState.ONLINE, RmsConnectionState.CONNECT_FAIL));
            AddTransition(new Transition(RmsConnectionEvent.REINITIALIZE, RmsConnectionState.ONLINE, RmsConnectionState.REINITIALIZE));
            AddTransition(new Transition(RmsConnectionEvent.DISCONNECT, RmsConnectionState.ONLINE, RmsConnectionState.OFFLINE));
        }
    }

    /// <summary>
    /// One row of the table: the event that fires it, the state it applies from and the state it
    /// leads to.
    /// </summary>
    public class Transition
    {
        public string EventName = string.Empty;
        public string StartState = string.Empty;
        public string EndState = string.Empty;
        public Transition(string eventName, string startState, string endState)
        {
            EventName = eventName;
            StartState = startState;
            EndState = endState;
        }
    }

    public class State
    {
        public string StateName = String.Empty;
        /// <summary>
        /// Empty means no automatic follow-on; otherwise TriggerEvent fires (auto) after entering
        /// this state.
        /// </summary>
        public string AutoState = String.Empty;
        public StateMethod EntryMethod;
        public StateMethod ExitMethod;
    }
}
