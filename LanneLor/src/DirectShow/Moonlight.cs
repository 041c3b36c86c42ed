/*
 * Exposes one fixed DirectShow class identifier as a static read-only Guid that callers can
 * reference by field name.
 */
using System;
using System.Runtime.InteropServices;

namespace LanneLor.DirectShow
{
   /// <summary>
   /// Created on:	30-Nov-2009
   /// </summary>
   public class Moonlight
   {
      #region clsids
      public static readonly Guid CLSID_MoonlightOdioDekoda = new Guid(0xE32C3B01, 0xC81B, 0x4D01, 0x8A, 0xD4, 0x2B, 0x93, 0xF7, 0xFA, 0x54, 0x4C);
      #endregion
   }
}
