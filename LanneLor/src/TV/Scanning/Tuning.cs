/*
 * Declares the scanning contract: events for new channels, signal, status, start and completion,
 * plus automatic tuning of TV or radio from a capture filter and an XML tuning document. The event
 * argument classes carry no data. ChannelEventArgs and SignalEventArgs derive from
 * TuningEventArgs, so code that takes TuningEventArgs accepts either.
 */
using System;
using System.Xml;
using System.Windows.Forms;

using DirectShowLib;
using DirectShowLib.BDA;
using LanneLor.TV.DBA;
using LanneLor.TV.Interfaces;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using DirectShowLib.Utils;

namespace LanneLor.TV.Scanning
{
    public delegate void OnTuningStatusEventHandler(object sender, TuningEventArgs e);
    public delegate void OnNewChannelEventHandler(object sender, ChannelEventArgs e);
    /// <summary>
    /// This delegate takes SignalEventArgs, unlike the same-named delegate in LanneLor.TV, which
    /// takes DVBSignalEventArgs.
    /// </summary>
    public delegate void OnSignalEventHandler(object sender, SignalEventArgs e);
    public delegate void OnTuningStartedEventHandler(object sender, TuningEventArgs e);
    public delegate void OnTuningCompletedEventHandler(object sender, TuningEventArgs e);
       
    public interface ITuning
    {
        event OnNewChannelEventHandler NewChannelEvent;
        event OnSignalEventHandler SignalEvent;
        event OnTuningStatusEventHandler TuningStatus;
        event OnTuningStartedEventHandler TuningStarted;
        event OnTuningCompletedEventHandler TuningCompleted;

        /// <summary>
        /// TV and radio scans take the same inputs and differ only in which method is called.
        /// </summary>
        void AutoTuneTV(IBaseFilter captureFilter, XmlDocument tuningDocument);
        void AutoTuneRadio(IBaseFilter captureFilter, XmlDocument tuningDocument);
        void StoreChannel(string Channel);
    }

	public class TuningEventArgs : EventArgs
	{
        public TuningEventArgs()
        {
        }
	}

    public class ChannelEventArgs : TuningEventArgs
    {
        public ChannelEventArgs()
        {
        }
    }

    public class SignalEventArgs : TuningEventArgs
    {
        public SignalEventArgs()
        {
        }
    }


}
