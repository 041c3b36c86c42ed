/*
 * Holds fixed DirectShow class identifiers as static read-only Guid fields, so other code can name
 * these filters by field rather than repeating the raw numbers. The class has no instance state.
 */
using System;
using System.Runtime.InteropServices;

namespace LanneLor.DirectShow
{
   /// <summary>
   /// Created on:	30-Nov-2009
   /// </summary>
   public class Cyberlink
   {
      #region clsids
      public static readonly Guid CLSID_CyberLinkAudioDecoder = new Guid(0x9BC1B780, 0x85E3, 0x11D2, 0x98, 0xD0, 0x00, 0x80, 0xC8, 0x4E, 0x9C, 0x39);
      public static readonly Guid CLSID_CyberLinkVideoSPDecoder = new Guid(0x9BC1B781, 0x85E3, 0x11D2, 0x98, 0xD0, 0x00, 0x80, 0xC8, 0x4E, 0x9C, 0x39);
      public static readonly Guid CLSID_CyberlinkAudioDecoder_TwinHan = new Guid(0xBB9DFB08, 0x373E, 0x49C6, 0x88, 0xF8, 0xC6, 0x53, 0x85, 0x89, 0xF8, 0xD9);
      #endregion

   }
}
