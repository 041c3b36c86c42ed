    /*
     * Supplies a fixed list of filter category GUIDs to be searched for filters. The one static
     * method builds and returns a new list on each call, so callers need no instance and may
     * change the list they receive without affecting later calls. Entries come back in the order
     * they are added. Nothing is read from the system to produce them.
     */
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

    using LanneLor.TV.DirectShow;

namespace LanneLor.TV.DirectShow
{
    /// <summary>
    /// This class contains the unique class-ids of the filter categories
    /// that are searched for filters.
    /// </summary>
    public  class Filters
  {
        /// <summary>
        /// Returns 39 entries, one for each Add call below. They are built from numeric Guid
        /// constructor arguments, not parsed strings, so no string parsing can throw at run time.
        /// </summary>
        public static  List<Guid> FilterCatergoryGuids()
        {
            // A fresh list is created on every call and nothing is cached, so each caller gets an
            // independent copy.
            List<Guid> filterCategorysGiod = new List<Guid>();
            // This entry uses the Guid(uint, ushort, ushort, byte×8) overload. Each entry here
            // uses the signed (int, short, short) overload exactly when all three leading fields
            // fit signed ranges, and this one does not: 0xFD0A5AF4 exceeds int.MaxValue
            // 0x7FFFFFFF, and 0xB41D is 46109, above short.MaxValue 32767. Constant casts to int
            // or short would not compile.
            filterCategorysGiod.Add(new System.Guid(0xFD0A5AF4U, (ushort)0xB41D, (ushort)0x11D2, (byte)0x9C, (byte)0x95, (byte)0x00, (byte)0xC0, (byte)0x4F, (byte)0x79, (byte)0x71, (byte)0xE0));
            // This entry uses the signed Guid(int, short, short, byte×8) overload, which yields
            // the same bytes as the unsigned one. It fits only because 0x71985F48 is below
            // 0x80000000, and 0x1CA1 and 0x11D3 are below 0x8000. Raising any of these past those
            // limits means switching the entry to the unsigned form.
            filterCategorysGiod.Add(new System.Guid(0x71985F48, (short)0x1CA1, (short)0x11D3, (byte)0x9C, (byte)0xC8, (byte)0x00, (byte)0xC0, (byte)0x4F, (byte)0x79, (byte)0x71, (byte)0xE0));
            filterCategorysGiod.Add(new System.Guid(0x71985F4A, (short)0x1CA1, (short)0x11D3, (byte)0x9C, (byte)0xC8, (byte)0x00, (byte)0xC0, (byte)0x4F, (byte)0x79, (byte)0x71, (byte)0xE0));
            filterCategorysGiod.Add(new System.Guid(0x71985F4B, (short)0x1CA1, (short)0x11D3, (byte)0x9C, (byte)0xC8, (byte)0x00, (byte)0xC0, (byte)0x4F, (byte)0x79, (byte)0x71, (byte)0xE0));
            filterCategorysGiod.Add(new System.Guid(0xA2E3074FU, (ushort)0x6C3D, (ushort)0x11D3, (byte)0xB6, (byte)0x53, (byte)0x00, (byte)0xC0, (byte)0x4F, (byte)0x79, (byte)0x49, (byte)0x8E));
            filterCategorysGiod.Add(new System.Guid(0x33D9A762U, (ushort)0x90C8, (ushort)0x11D0, (byte)0xBD, (byte)0x43, (byte)0x00, (byte)0xA0, (byte)0xC9, (byte)0x11, (byte)0xCE, (byte)0x86));
            filterCategorysGiod.Add(new System.Guid(0x860BB310U, (ushort)0x5D01, (ushort)0x11D0, (byte)0xBD, (byte)0x3B, (byte)0x00, (byte)0xA0, (byte)0xC9, (byte)0x11, (byte)0xCE, (byte)0x86));
            filterCategorysGiod.Add(new System.Guid(0x33D9A760U, (ushort)0x90C8, (ushort)0x11D0, (byte)0xBD, (byte)0x43, (byte)0x00, (byte)0xA0, (byte)0xC9, (byte)0x11, (byte)0xCE, (byte)0x86));
            filterCategorysGiod.Add(new System.Guid(0x33D9A761U, (ushort)0x90C8, (ushort)0x11D0, (byte)0xBD, (byte)0x43, (byte)0x00, (byte)0xA0, (byte)0xC9, (byte)0x11, (byte)0xCE, (byte)0x86));
            filterCategorysGiod.Add(new System.Guid(0x083863F1, (short)0x70DE, (short)0x11D0, (byte)0xBD, (byte)0x40, (byte)0x00, (byte)0xA0, (byte)0xC9, (byte)0x11, (byte)0xCE, (byte)0x86));
            filterCategorysGiod.Add(new System.Guid(0xE0F158E1U, (ushort)0xCB04, (ushort)0x11D0, (byte)0xBD, (byte)0x4E, (byte)0x00, (byte)0xA0, (byte)0xC9, (byte)0x11, (byte)0xCE, (byte)0x86));
            filterCategorysGiod.Add(new System.Guid(0x4EFE2452, (short)0x168A, (short)0x11D1, (byte)0xBC, (byte)0x76, (byte)0x00, (byte)0xC0, (byte)0x4F, (byte)0xB9, (byte)0x45, (byte)0x3B));
            filterCategorysGiod.Add(new System.Guid(0xCC7BFB41U, (ushort)0xF175, (ushort)0x11D1, (byte)0xA3, (byte)0x92, (byte)0x00, (byte)0xE0, (byte)0x29, (byte)0x1F, (byte)0x39, (byte)0x59));
            filterCategorysGiod.Add(new System.Guid(0xCC7BFB46U, (ushort)0xF175, (ushort)0x11D1, (byte)0xA3, (byte)0x92, (byte)0x00, (byte)0xE0, (byte)0x29, (byte)0x1F, (byte)0x39, (byte)0x59));
            filterCategorysGiod.Add(new System.Guid(0xCC7BFB42U, (ushort)0xF175, (ushort)0x11D1, (byte)0xA3, (byte)0x92, (byte)0x00, (byte)0xE0, (byte)0x29, (byte)0x1F, (byte)0x39, (byte)0x59));
            filterCategorysGiod.Add(new System.Guid(0xCC7BFB43U, (ushort)0xF175, (ushort)0x11D1, (byte)0xA3, (byte)0x92, (byte)0x00, (byte)0xE0, (byte)0x29, (byte)0x1F, (byte)0x39, (byte)0x59));
            filterCategorysGiod.Add(new System.Guid(0xCC7BFB44U, (ushort)0xF175, (ushort)0x11D1, (byte)0xA3, (byte)0x92, (byte)0x00, (byte)0xE0, (byte)0x29, (byte)0x1F, (byte)0x39, (byte)0x59));
            filterCategorysGiod.Add(new System.Guid(0xCC7BFB45U, (ushort)0xF175, (ushort)0x11D1, (byte)0xA3, (byte)0x92, (byte)0x00, (byte)0xE0, (byte)0x29, (byte)0x1F, (byte)0x39, (byte)0x59));
            // Signed form again: 0x2721AE20 is below 0x80000000 and 0x7E70 (32368) is just below
            // 32768. The trailing bytes are taken as given in either overload.
            filterCategorysGiod.Add(new System.Guid(0x2721AE20, (short)0x7E70, (short)0x11D0, (byte)0xA5, (byte)0xD6, (byte)0x28, (byte)0xDB, (byte)0x04, (byte)0xC1, (byte)0x00, (byte)0x00));
            filterCategorysGiod.Add(new System.Guid(0xCF1DDA2CU, (ushort)0x9743, (ushort)0x11D0, (byte)0xA3, (byte)0xEE, (byte)0x00, (byte)0xA0, (byte)0xC9, (byte)0x22, (byte)0x31, (byte)0x96));
            filterCategorysGiod.Add(new System.Guid(0x2EB07EA0, (short)0x7E70, (short)0x11D0, (byte)0xA5, (byte)0xD6, (byte)0x28, (byte)0xDB, (byte)0x04, (byte)0xC1, (byte)0x00, (byte)0x00));
            filterCategorysGiod.Add(new System.Guid(0xCF1DDA2DU, (ushort)0x9743, (ushort)0x11D0, (byte)0xA3, (byte)0xEE, (byte)0x00, (byte)0xA0, (byte)0xC9, (byte)0x22, (byte)0x31, (byte)0x96));
            filterCategorysGiod.Add(new System.Guid(0xAD809C00U, (ushort)0x7B88, (ushort)0x11D0, (byte)0xA5, (byte)0xD6, (byte)0x28, (byte)0xDB, (byte)0x04, (byte)0xC1, (byte)0x00, (byte)0x00));
            filterCategorysGiod.Add(new System.Guid(0xFBF6F530U, (ushort)0x07B9, (ushort)0x11D2, (byte)0xA7, (byte)0x1E, (byte)0x00, (byte)0x00, (byte)0xF8, (byte)0x00, (byte)0x47, (byte)0x88));
            filterCategorysGiod.Add(new System.Guid(0xDA4E3DA0U, (ushort)0xD07D, (ushort)0x11D0, (byte)0xBD, (byte)0x50, (byte)0x00, (byte)0xA0, (byte)0xC9, (byte)0x11, (byte)0xCE, (byte)0x86));
            filterCategorysGiod.Add(new System.Guid(0x65E8773DU, (ushort)0x8F56, (ushort)0x11D0, (byte)0xA3, (byte)0xB9, (byte)0x00, (byte)0xA0, (byte)0xC9, (byte)0x22, (byte)0x31, (byte)0x96));
            filterCategorysGiod.Add(new System.Guid(0x65E8773EU, (ushort)0x8F56, (ushort)0x11D0, (byte)0xA3, (byte)0xB9, (byte)0x00, (byte)0xA0, (byte)0xC9, (byte)0x22, (byte)0x31, (byte)0x96));
            filterCategorysGiod.Add(new System.Guid(0x1E84C900, (short)0x7E70, (short)0x11D0, (byte)0xA5, (byte)0xD6, (byte)0x28, (byte)0xDB, (byte)0x04, (byte)0xC1, (byte)0x00, (byte)0x00));
            filterCategorysGiod.Add(new System.Guid(0x6994AD04U, (ushort)0x93EF, (ushort)0x11D0, (byte)0xA3, (byte)0xCC, (byte)0x00, (byte)0xA0, (byte)0xC9, (byte)0x22, (byte)0x31, (byte)0x96));
            filterCategorysGiod.Add(new System.Guid(0x6994AD05U, (ushort)0x93EF, (ushort)0x11D0, (byte)0xA3, (byte)0xCC, (byte)0x00, (byte)0xA0, (byte)0xC9, (byte)0x22, (byte)0x31, (byte)0x96));
            filterCategorysGiod.Add(new System.Guid(0xA799A800U, (ushort)0xA46D, (ushort)0x11D0, (byte)0xA1, (byte)0x8C, (byte)0x00, (byte)0xA0, (byte)0x24, (byte)0x01, (byte)0xDC, (byte)0xD4));
            filterCategorysGiod.Add(new System.Guid(0xA799A801U, (ushort)0xA46D, (ushort)0x11D0, (byte)0xA1, (byte)0x8C, (byte)0x00, (byte)0xA0, (byte)0x24, (byte)0x01, (byte)0xDC, (byte)0xD4));
            filterCategorysGiod.Add(new System.Guid(0xA799A802U, (ushort)0xA46D, (ushort)0x11D0, (byte)0xA1, (byte)0x8C, (byte)0x00, (byte)0xA0, (byte)0x24, (byte)0x01, (byte)0xDC, (byte)0xD4));
            filterCategorysGiod.Add(new System.Guid(0x07DAD660, (short)0x22F1, (short)0x11D1, (byte)0xA9, (byte)0xF4, (byte)0x00, (byte)0xC0, (byte)0x4F, (byte)0xBB, (byte)0xDE, (byte)0x8F));
            filterCategorysGiod.Add(new System.Guid(0x0A4252A0, (short)0x7E70, (short)0x11D0, (byte)0xA5, (byte)0xD6, (byte)0x28, (byte)0xDB, (byte)0x04, (byte)0xC1, (byte)0x00, (byte)0x00));
            // The first field 0x19689BF6 would fit an int. The second, 0xC384, is 50052, above
            // 32767, and that alone forces the unsigned overload.
            filterCategorysGiod.Add(new System.Guid(0x19689BF6U, (ushort)0xC384, (ushort)0x48FD, (byte)0xAD, (byte)0x51, (byte)0x90, (byte)0xE5, (byte)0x8C, (byte)0x79, (byte)0xF7, (byte)0x0B));
            filterCategorysGiod.Add(new System.Guid(0x7A5DE1D3, (short)0x01A1, (short)0x452C, (byte)0xB4, (byte)0x81, (byte)0x4F, (byte)0xA2, (byte)0xB9, (byte)0x62, (byte)0x71, (byte)0xE8));
            filterCategorysGiod.Add(new System.Guid(0xC4C4C4FCU, (ushort)0x0049, (ushort)0x4E2B, (byte)0x98, (byte)0xFB, (byte)0x95, (byte)0x37, (byte)0xF6, (byte)0xCE, (byte)0x51, (byte)0x6D));
            filterCategorysGiod.Add(new System.Guid(0xE526D606U, (ushort)0x22E7, (ushort)0x494C, (byte)0xB8, (byte)0x1E, (byte)0xAC, (byte)0x0A, (byte)0x94, (byte)0xBF, (byte)0xE6, (byte)0x03));
            // Returned in insertion order, starting with the first Add above.
            return filterCategorysGiod;
        }
        

		/// <summary>
		/// This parameterless constructor does nothing. The class keeps no state, so an instance
		/// offers nothing beyond the static method.
		/// </summary>
		public Filters(){}
  }
}
