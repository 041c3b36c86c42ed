/*
 * Defines event argument types for DVB tuning. The base type is an EventArgs subclass with no
 * data. The signal type captures lock, strength, quality, frequency and presence once, in its
 * constructor, and exposes them only through read-only properties, so a handler cannot change what
 * the raiser reported.
 */
using System;
using DirectShowLib.BDA;
using LanneLor.TV.Interfaces;

namespace LanneLor.TV
{
   public class DVBBaseEventArgs : EventArgs
   {
      public DVBBaseEventArgs() : base()
      { }
   }


   public class DVBSignalEventArgs : DVBBaseEventArgs
   {
      private bool _signalPresent = false;
      private int _signalStrength;
      private int _signalQuality;
      private bool _signalLocked;
      private int _frequency;

      /// <summary>
      /// The signal-present flag comes last in the parameter list, after frequency, although its
      /// field is declared first.
      /// </summary>
      public DVBSignalEventArgs(bool signalLocked, int signalStrength, int signalQuality, int frequency, bool signalPresent)
      {
         _signalLocked = signalLocked;
         _signalStrength = signalStrength;
         _signalQuality = signalQuality;
         _frequency = frequency;
         _signalPresent = signalPresent;
      }

      public bool Locked
      {
         get { return _signalLocked; }
      }

      public int Strength
      {
         get { return _signalStrength; }
      }

      public int Quality
      {
         get { return _signalQuality; }
      }

      public int Frequency
      {
         get { return _frequency; }
      }

      public bool SignalPresent
      {
         get { return _signalPresent; }
      }
   }

}
