/*
 * Flat, byte-packed copy of the decoded EDID values for passing across an interop boundary.
 * EDIDStore.GetInfoBlock fills one field by field, and its IntPtr overload copies it into caller
 * memory with Marshal.StructureToPtr. Pack = 1 removes padding, so each int or float follows the
 * preceding byte fields directly. The explicit MarshalAs attributes fix each field's native width.
 */
namespace CALLABEX.EDID.ServiceReg
{
  using System.Runtime.InteropServices;

  // C wrapper structure
  [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
  public struct EDIDBlock
  {
    [MarshalAs(UnmanagedType.U2)]
    public ushort ProductID;

    [MarshalAs(UnmanagedType.U4)]
    public uint SerialNumber;

    [MarshalAs(UnmanagedType.I4)]
    public int Week;

    [MarshalAs(UnmanagedType.I4)]
    public int Year;

    [MarshalAs(UnmanagedType.U1)]
    public byte VersionMajor;

    [MarshalAs(UnmanagedType.U1)]
    public byte VersionMinor;

    /// <summary>
    /// Marshalled as a single byte (nonzero means true) instead of the default four-byte Win32
    /// BOOL.
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool Digital;

    [MarshalAs(UnmanagedType.U1)]
    public byte MaxHoriz;

    [MarshalAs(UnmanagedType.U1)]
    public byte MaxVert;
    
    [MarshalAs(UnmanagedType.R4)]
    public float DisplayGamma;

    [MarshalAs(UnmanagedType.I4)]
    public int PhysicalWidth;

    [MarshalAs(UnmanagedType.I4)]
    public int PhysicalHeight;

    [MarshalAs(UnmanagedType.I4)]
    public int PixelWidth;

    [MarshalAs(UnmanagedType.I4)]
    public int PixelHeight;

    [MarshalAs(UnmanagedType.U1)]
    public byte HorizontalBorder;

    [MarshalAs(UnmanagedType.U1)]
    public byte VerticalBorder;

    [MarshalAs(UnmanagedType.U1)]
    public bool Interlaced;

    [MarshalAs(UnmanagedType.U1)]
    public byte NumExtensionBlocks;

    [MarshalAs(UnmanagedType.I4)]
    public int PhysicalDiagonal;

    [MarshalAs(UnmanagedType.I4)]
    public int PhysicalDiagonalInches;

    [MarshalAs(UnmanagedType.I4)]
    public int AspectX;

    [MarshalAs(UnmanagedType.I4)]
    public int AspectY;

    [MarshalAs(UnmanagedType.I4)]
    public int BufferLength;

    /// <summary>
    /// Held inline as a fixed array of 13 UTF-16 characters, because the structure's CharSet is
    /// Unicode.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst=13)]
    public string MonitorSerialNumber;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst=13)]
    public string MonitorName;
  }
}
