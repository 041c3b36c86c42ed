/*
 * Tracks one token with an inactivity timeout. AcquireToken marks the token unavailable and starts
 * a five-minute timer, ResetTimeout restarts that timer, and ReleaseToken makes the token
 * available and stops the timer. If the timer fires first, TimeoutExceeded becomes true.
 */
namespace WebConfigConsole.Web
{
    using System.Timers;

    public class UserTokenManager
    {
        private Timer timer;
        private bool timeoutExceeded;
        /// <summary>
        /// Starts false, so TokenIsAvailable reads false until ReleaseToken is first called.
        /// </summary>
        private bool tokenIsAvailable;

        public bool TimeoutExceeded
        {
            get { return this.timeoutExceeded; }
        }

        public bool TokenIsAvailable
        {
            get { return this.tokenIsAvailable; }
        }

        public void AcquireToken()
        {
            this.timeoutExceeded = false;
            this.tokenIsAvailable = false;
            this.timer = this.createTimer();
        }

        public void ReleaseToken()
        {
            this.timeoutExceeded = false;
            this.tokenIsAvailable = true;
            this.stopTimer();
        }

        public void ResetTimeout()
        {
            this.stopTimer();
            this.timer = this.createTimer();
            this.timeoutExceeded = false;
        }
        
        private Timer createTimer()
        {
            //Fire After 5 Minutes of inactivity (300,000 ms = 5m)
            Timer newTimer = new Timer(300000);
            newTimer.Elapsed += new ElapsedEventHandler(this.newTimer_Elapsed);
            newTimer.Start();
            return newTimer;
        }

        private void stopTimer()
        {
            if (this.timer == null)
            {
                return;
            }

            this.timer.Stop();
            this.timer.Dispose();
            this.timer = null;
        }

        /// <summary>
        /// System.Timers raises Elapsed on a thread-pool thread. Stopping the timer here makes it
        /// fire once instead of repeating every five minutes.
        /// </summary>
        private void newTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.stopTimer();
            this.timeoutExceeded = true;
        }
    }
}
