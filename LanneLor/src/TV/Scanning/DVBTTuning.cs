using System;
using System.Runtime.CompilerServices;
using DirectShowLib;
using System.Xml;

namespace LanneLor.TV.Scanning
{
    /// <summary>
    /// Terrestrial tuning component. Each event below keeps its handlers in a private delegate
    /// field that stays null until a handler is added.
    /// </summary>
    public class DVBTTuning : ITuning
    {
        #region ITuning Members

        #region Events

        /// <summary>
        /// Raised when a new channel is found
        /// </summary>
        private OnNewChannelEventHandler onNewChannelEvent;

        /// <summary>
        /// Raised when signal is found
        /// </summary>
        private OnSignalEventHandler onSignalEvent;

        /// <summary>
        /// Raised when the signal status is found
        /// </summary>
        private OnTuningStatusEventHandler onTuningStatusEvent;

        /// <summary>
        /// Raised the tuning is stareted
        /// </summary>
        private OnTuningStartedEventHandler onTuningStarted;

        /// <summary>
        /// Raised when the tuning is completed
        /// </summary>
        private OnTuningCompletedEventHandler onTuningCompleted;

        public event OnNewChannelEventHandler NewChannelEvent
        {
            // Synchronized locks on this instance, so concurrent subscribers cannot lose a handler
            // in the read-modify-write that += performs on the field.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.onNewChannelEvent += value; }
            // Removing a handler that was never added changes nothing; removing the last one sets
            // the field back to null.
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.onNewChannelEvent -= value; }
        }

        public event OnSignalEventHandler SignalEvent
        {
            // The same instance lock guards every accessor here, so adds to different events wait
            // on one another and on any outside lock taken on this object.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.onSignalEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.onSignalEvent -= value; }
        }

        public event OnTuningStatusEventHandler TuningStatus
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.onTuningStatusEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.onTuningStatusEvent -= value; }
        }

        public event OnTuningStartedEventHandler TuningStarted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.onTuningStarted += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.onTuningStarted -= value; }
        }

        public event OnTuningCompletedEventHandler TuningCompleted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.onTuningCompleted += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.onTuningCompleted -= value; }
        }

        #endregion

        /// <summary>
        /// Maynual tuning is not included in this interface, i.e. DVBT spec
        /// </summary>
        public void AutoTuneTV(IBaseFilter captureFilter, XmlDocument tuningDocument)
        {
                    throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Maynual tuning is not included in this interface, i.e. DVBT spec
        /// </summary>
        public void AutoTuneRadio(IBaseFilter captureFilter, XmlDocument tuningDocuments)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Maynual tuning is not included in this interface, i.e. DVBT spec
        /// </summary>
        public void StoreChannel(String Channel)
        {
             throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
