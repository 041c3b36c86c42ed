/*
 * Groups sensors by check interval, so each distinct period has one System.Threading.Timer whose
 * callback polls every sensor in its group. Timers fire as soon as they are created. Poll does
 * nothing until Start sets Started, either at once or after a delay on a background task, and Stop
 * clears the flag again. One lock guards the group list and each group's sensors. Reset disposes
 * every timer and empties the groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace HmsModule
{
    public class TimerContainer
    {
        public Timer Ref { get; set; }
        public TimerCallback Delegate { get; set; }
        public long Period { get; set; }
    }

    public class SensorTimerContainer : TimerContainer
    {
        /// <summary>
        /// Guarded by the processor's lock, because sensors can be added while a timer callback
        /// reads the list.
        /// </summary>
        public List<IRmsSensorParam> Sensors = new List<IRmsSensorParam>(0);
    }

    public class UpdateProcessor
    {
        private readonly List<SensorTimerContainer> TimerList = new List<SensorTimerContainer>(0);

        private readonly object Lockobj = new object();


        private bool Started = false;
        private TimeSpan StartDelay;
        /// <summary>
        /// Example: two sensors with 30-second intervals share one 30000 ms timer. Adding the same
        /// sensor twice makes it poll twice per tick.
        /// </summary>
        public void AddCheckTime(IRmsSensorParam sensor)
        {
            if (sensor == null)
            {
                return;
            }
            lock (Lockobj)
            {
                long period = Convert.ToInt64(sensor.GetCheckInterval().TotalMilliseconds);
                SensorTimerContainer timer = FindTimer(period);
                if (timer == null)
                {
                    TimerList.Add(NewTimer(sensor, period));
                }
                else
                {
                    timer.Sensors.Add(sensor);
                }
            }
        }

        /// <summary>
        /// Monitor locks are reentrant, so taking the lock again from inside AddCheckTime does not
        /// block.
        /// </summary>
        private SensorTimerContainer FindTimer(long period)
        {
            lock (Lockobj)
            {
                return TimerList.FirstOrDefault(timer => timer.Period == period);
            }
        }

        private SensorTimerContainer NewTimer(IRmsSensorParam sensor, long period)
        {
            lock (Lockobj)
            {
                SensorTimerContainer sensortimer = new SensorTimerContainer();
                sensortimer.Delegate = Poll;
                sensortimer.Sensors.Add(sensor);
                sensortimer.Period = period;
                // A due time of 0 fires the first callback right away. The group is passed as the
                // timer state, so Poll receives its own group.
                Timer timer = new Timer(sensortimer.Delegate, sensortimer, 0, sensortimer.Period);
                sensortimer.Ref = timer;
                return sensortimer;
            }
        }

        private void Poll(object obj)
        {
            if(!Started)
            {
                return;
            }
            if (obj != null)
            {
                SensorTimerContainer timer = (SensorTimerContainer)obj;
                IRmsSensorParam[] sensors;
                lock (Lockobj)
                {
                    // The sensors are copied under the lock and polled outside it, so a slow
                    // sensor does not block AddCheckTime or Reset.
                    sensors = timer.Sensors.ToArray();
                }
                foreach (IRmsSensorParam param in sensors)
                {
                    param.Poll();
                }
            }
        }

        /// <summary>
        /// A zero or negative delay enables polling at once; a positive one enables it on a
        /// background task after the delay.
        /// </summary>
        public void Start(TimeSpan startupDelay)
        {
            if (startupDelay.Ticks > 0)
            {
                StartDelay = startupDelay;
                Task.Factory.StartNew(DelayStart);
                return;
            }
            Started = true;
        }

        /// <summary>
        /// Sleeps a thread-pool thread for the whole delay before polling is enabled.
        /// </summary>
        public void DelayStart()
        {
            Thread.Sleep(StartDelay);
            Started = true;
        }

        public void Stop()
        {
            Started = false;
        }

        /// <summary>
        /// Does not change Started. A callback already running may still finish, but it polls from
        /// a list that has been cleared.
        /// </summary>
        public void Reset()
        {
            lock(Lockobj)
            {
                foreach(SensorTimerContainer timer in TimerList)
                {
                    if(timer.Ref != null)
                    {
                        timer.Ref.Dispose();
                    }
                    timer.Ref = null;
                    timer.Delegate = null;
                    timer.Sensors.Clear();
                }
                TimerList.Clear();
            }
        }
    }
}
