using System;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer.Services
{
    #region delegates
    /// <summary>
    /// Signature for timer callbacks; the event arguments carry the fire details.
    /// </summary>
    public delegate void TimerCallbackEventHandler(Object sender, TimerCallbackEventArgs e);
    #endregion
    /// <summary>
    /// Defines methods and properties for managing a timer.
    /// </summary>
    public interface ITimerService
    {
        /// <summary>
        /// Event handler for timer fired events.
        /// </summary>
        event TimerCallbackEventHandler TimerCallback;

        /// <summary>
        /// Start a Delay Timer instance on a background thread.
        /// </summary>
        /// <param name="callback">Delegate representing the callback to be executed when the Timer fires.</param>
        /// <param name="userData">User data object instance</param>
        /// <param name="delay">Interval before the Timer fires.</param>
        void StartDelayTimer(TimerCallbackEventHandler callback, Object userData, uint delay);
        /// <summary>
        /// Start a Delay Timer instance on a background thread.
        /// </summary>
        /// <param name="userData">User data object instance</param>
        /// <param name="delay">Interval before the Timer fires.</param>
        void StartDelayTimer(Object userData, uint delay);

        /// <summary>
        /// Start a Periodic Timer instance on a background thread.
        /// </summary>
        /// <param name="callback">Delegate representing the callback to be executed when the Timer fires.</param>
        /// <param name="userData">User data object instance</param>
        /// <param name="initialDelay">Interval before the Timer first fires.</param>
        /// <param name="period">Interval between successive calls after the first time.</param>
        void StartPeriodicTimer(TimerCallbackEventHandler callback, Object userData, uint initialDelay, uint period);
        /// <summary>
        /// Start a Periodic Timer instance on a background thread.
        /// </summary>
        /// <param name="userData">User data object instance</param>
        /// <param name="initialDelay">Interval before the Timer first fires.</param>
        /// <param name="period">Interval between successive calls after the first time.</param>
        void StartPeriodicTimer(Object userData, uint initialDelay, uint period);

        /// <summary>
        /// Stop the Timer instance.
        /// </summary>
        void Stop();

        /// <summary>
        /// Determines whether the Timer instance is active.
        /// </summary>
        Boolean Active { get; }
    }
}
