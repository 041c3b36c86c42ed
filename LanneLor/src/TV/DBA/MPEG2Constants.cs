/*
 * Holds the packet IDs (PIDs) and table IDs (TIDs) for requesting MPEG-2, ATSC, DVB and ISDB
 * sections, as static readonly fields. Every member is static, so the empty constructor is never
 * needed to reach them.
 */
using System;

namespace LanneLor.TV.DBA
{
	/// <summary>
	/// Summary description for Mpeg2Constants.
	/// </summary>
	public class Mpeg2Constants
	{
		public Mpeg2Constants()
		{
		}

		public static readonly int MPEG2_FILTER_VERSION_1_SIZE = 124;

		// MPEG2 Section PIDs and TIDs

		// PAT
		public static readonly byte MPEG_PAT_PID		= 0x00;
		/// <summary>
		/// The PAT uses zero for both its PID and its TID.
		/// </summary>
		public static readonly byte MPEG_PAT_TID		= 0x00;

		// CAT
		public static readonly byte MPEG_CAT_PID		= 0x01;
		public static readonly byte MPEG_CAT_TID		= 0x01;

		// PMT
		public static readonly byte MPEG_PMT_TID		= 0x02;

		// TSDT
		public static readonly byte MPEG_TSDT_PID		= 0x02;
		public static readonly byte MPEG_TSDT_TID		= 0x03;

		// ATSC PIDs and TIDs

		// MGT
		public static readonly UInt16 ATSC_MGT_PID		= 0x1FFB;
		public static readonly byte ATSC_MGT_TID		= 0xC7;

		// VCT
		public static readonly UInt16 ATSC_VCT_PID		= 0x1FFB;
		/// <summary>
		/// Terrestrial and cable VCTs use separate TIDs, 0xC8 and 0xC9.
		/// </summary>
		public static readonly byte ATSC_VCT_TERR_TID	= 0xC8;
		public static readonly byte ATSC_VCT_CABL_TID	= 0xC9;

		// RRT
		public static readonly UInt16 ATSC_RRT_PID		= 0x1FFB;
		public static readonly byte ATSC_RRT_TID		= 0xCA;

		// EIT
		public static readonly byte ATSC_EIT_TID		= 0xCB;

		// ETT
		public static readonly byte ATSC_ETT_TID		= 0xCC;

		// STT
		public static readonly UInt16 ATSC_STT_PID		= 0x1FFB;
		public static readonly byte ATSC_STT_TID		= 0xCD;

		// PIT
		public static readonly byte ATSC_PIT_TID		= 0xD0;

		// DVB PIDs and TIDs

		// NIT
		public static readonly byte DVB_NIT_PID			= 0x10;
		/// <summary>
		/// The actual TID is for the network being received, and the other TID is for other
		/// networks on the same PID.
		/// </summary>
		public static readonly byte DVB_NIT_ACTUAL_TID	= 0x40;
		public static readonly byte DVB_NIT_OTHER_TID	= 0x41;

		// SDT
		public static readonly byte DVB_SDT_PID			= 0x11;
		public static readonly byte DVB_SDT_ACTUAL_TID	= 0x42;
		public static readonly byte DVB_SDT_OTHER_TID	= 0x46;

		// BAT
		public static readonly byte DVB_BAT_PID			= 0x11;
		public static readonly byte DVB_BAT_TID			= 0x4A;

		// EIT
		public static readonly byte DVB_EIT_PID			= 0x12;
		public static readonly byte DVB_EIT_ACTUAL_TID	= 0x4E;
		public static readonly byte DVB_EIT_OTHER_TID	= 0x4F;

		// RST
		public static readonly byte DVB_RST_PID			= 0x13;
		public static readonly byte DVB_RST_TID			= 0x71;

		// TDT
		public static readonly byte DVB_TDT_PID			= 0x14;
		public static readonly byte DVB_TDT_TID			= 0x70;

		// ST
		public static readonly byte DVB_ST_PID_16		= 0x10;
		public static readonly byte DVB_ST_PID_17		= 0x11;
		public static readonly byte DVB_ST_PID_18		= 0x12;
		public static readonly byte DVB_ST_PID_19		= 0x13;
		public static readonly byte DVB_ST_PID_20		= 0x14;
		public static readonly byte DVB_ST_TID			= 0x72;

		// TOT
		public static readonly byte DVB_TOT_PID			= 0x14;
		public static readonly byte DVB_TOT_TID			= 0x73;

		// DIT
		public static readonly byte DVB_DIT_PID			= 0x1E;
		public static readonly byte DVB_DIT_TID			= 0x7E;

		// SIT
		public static readonly byte DVB_SIT_PID			= 0x1F;
		public static readonly byte DVB_SIT_TID			= 0x7F;

		// ISDB PIDs and TIDs

		// DCT
		public static readonly byte ISDB_DCT_PID		= 0x17;
		public static readonly byte ISDB_DCT_TID		= 0xC0;
        
		// LIT
		public static readonly byte ISDB_LIT_PID		= 0x20;
		public static readonly byte ISDB_LIT_TID		= 0xD0;

		// ERT
		public static readonly byte ISDB_ERT_PID		= 0x21;
		public static readonly byte ISDB_ERT_TID		= 0xD1;

		// ITT
		public static readonly byte ISDB_ITT_TID		= 0xD2;
        
		// DLT
		public static readonly byte ISDB_DLT_TID		= 0xC1;

		// PCAT
		public static readonly byte ISDB_PCAT_PID		= 0x22;
		public static readonly byte ISDB_PCAT_TID		= 0xC2;

		// SDTT
		public static readonly byte ISDB_SDTT_PID		= 0x23;
		public static readonly byte ISDB_SDTT_TID		= 0xC3;

	}
}
