/*
 * Runs a one-shot delay timer and a periodic timer on DispatcherTimers, and both raise the
 * TimerCallback event with the caller's userData. The overloads that take a handler first swap it
 * in as the service's own subscriber to TimerCallback and then start the timer through the
 * overload without one. Starting either kind replaces any earlier timer of that kind, so only the
 * latest delay or period is live. Stop halts both, and the Active flag is set by each start,
 * cleared by Stop and recomputed after every callback.
 */
using System;
using System.Windows.Threading;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer.Services
{
    /// <summary>
    /// Timer service.
    /// </summary>
    /// <remarks>
    /// This service assumes that all callers execute on the UI thread.
    /// </remarks>
    [WebModuleRegisteredService(typeof(ITimerService))]
    public class TimerService : ITimerService
    {
        /// <summary>
        /// True after any start and false after Stop; after each callback it is recomputed from the
        /// periodic timer's state.
        /// </summary>
        private bool active = false;
        /// <summary>
        /// Marks that the periodic timer's next tick is its first, the one that still runs on the
        /// initial delay rather than the period.
        /// </summary>
        private bool firstTick = false;
        private uint period;
        private DispatcherTimer timer;
        private DispatcherTimer delayTimer;
        /// <summary>
        /// Holds only the periodic timer's userData; the delay timer keeps its own copy in its tick
        /// closure.
        /// </summary>
        private object userData;
        /// <summary>
        /// The handler last added through a handler-taking start overload, kept so the next such
        /// start can unsubscribe it before adding its own.
        /// </summary>
        private TimerCallbackEventHandler startCallback;
        public bool Active
        {
            get { return active; }
        }
        public event TimerCallbackEventHandler TimerCallback;
        /// <summary>
        /// The handler stays subscribed after firing, until a later start given a callback
        /// replaces it.
        /// </summary>
        public void StartDelayTimer(TimerCallbackEventHandler callback, object userData, uint delay)
        {
            this.ReplaceStartCallback(callback);
            this.StartDelayTimer(userData, delay);
            this.active = true;
        }
        public void StartDelayTimer(object userData, uint delay)
        {
            // The delay timer runs on the UI thread and is kept so that Stop can cancel it.
            if (this.delayTimer != null)
            {
                // Stopping the earlier delay timer drops its pending callback, so a second delay
                // started before the first fires replaces it rather than adding to it.
                this.delayTimer.Stop();
            }
            var t = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(delay),
            };
            // The tick handler stops its own timer before raising the callback, so the delay fires
            // exactly once; it passes the captured parameter, so periodic userData is unaffected.
            t.Tick += (s, e) => { t.Stop(); this.callback(userData); };
            this.delayTimer = t;
            t.Start();
            this.active = true;
        }
        public void StartPeriodicTimer(TimerCallbackEventHandler callback, object userData, uint initialDelay, uint period)
        {
            this.ReplaceStartCallback(callback);
            this.StartPeriodicTimer(userData, initialDelay, period);
        }
        public void StartPeriodicTimer(object userData, uint initialDelay, uint period)
        {
            // Example: initialDelay 1000 and period 200 give a first tick after about 1000 ms;
            // timer_Tick then sets the interval to 200 ms for every later tick.
            this.firstTick = true;
            this.period = period;
            this.userData = userData;
            // A previous periodic timer is stopped before being replaced.
            if (this.timer != null)
            {
                this.timer.Stop();
            }
            this.timer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(initialDelay),
            };
            // Each start builds a new DispatcherTimer and attaches the tick handler to it; the old
            // timer is only stopped.
            this.timer.Tick += timer_Tick;
            this.timer.Start();
            this.active = true;
        }
        public void Stop()
        {
            if (this.timer != null)
            {
                this.timer.Stop();
            }
            if (this.delayTimer != null)
            {
                this.delayTimer.Stop();
            }
            this.active = false;
        }
        private void ReplaceStartCallback(TimerCallbackEventHandler callback)
        {
            // Removing a null or unsubscribed delegate from an event does nothing, so the first
            // call, when startCallback is still null, simply adds the handler.
            this.TimerCallback -= this.startCallback;
            this.startCallback = callback;
            this.TimerCallback += callback;
        }
        private void callback(object theUserData)
        {
            // The event is null when nothing is subscribed. After the handlers run, a delay timer
            // that fires while no periodic timer is enabled leaves Active false.
            if (this.TimerCallback != null)
            {
                var eventArgs = new TimerCallbackEventArgs
                {
                    userData = theUserData
                };
                this.TimerCallback(this, eventArgs);
            }
            // Active stays true while the periodic timer keeps running.
            this.active = this.timer != null && this.timer.IsEnabled;
        }
        private void timer_Tick(object sender, EventArgs e)
        {
            if (firstTick)
            {
                // The switch happens inside the first tick, so the initial delay applies once and
                // the period applies to every tick after it.
                this.timer.Interval = TimeSpan.FromMilliseconds(period);
                this.firstTick = false;
            }
            this.callback(this.userData);
        }
    }
}
