/*
 * Decodes the 128-byte base block of an EDID buffer into read-only properties in a single
 * constructor pass. The constructor checks the length and the fixed header, then reads vendor,
 * product, date, version and basic display fields from fixed offsets. It then walks the four
 * 18-byte descriptors at offsets 54, 72, 90 and 108. The first one with a nonzero pixel clock
 * supplies the preferred timing, physical size and aspect ratio, and the others may supply a
 * serial string or monitor name. Diagonal sizes are computed from the stored width and height on
 * each read.
 */
using System;

namespace CALLABEX.EDID.ServiceReg
{
  // C# wrapper class
  public class EDIDData
  {
    /// <summary>
    /// These stay 0 unless a preferred timing block with a nonzero physical size is found; they are
    /// set only in the constructor and exposed through AspectX and AspectY.
    /// </summary>
    private readonly int m_AspectX;
    private readonly int m_AspectY;

    /// <summary>
    /// The fixed eight-byte pattern that every EDID base block starts with; any mismatch in the
    /// first eight bytes rejects the buffer.
    /// </summary>
    private static readonly byte[] EDIDHeader = new byte[] { 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00 };
    
    public EDIDData(EDIDBuffer inBuffer)
      : this(inBuffer.DeviceName, 
             inBuffer.Manufacturer, 
             inBuffer.FriendlyName, 
             inBuffer.DataBuffer)
    {
    }

    public EDIDData(string inName, string inManufacturer, string inFriendlyName, byte[] inData)
    {
      if(inData == null)
      {
        throw new ArgumentNullException("inData");
      }

      // Every offset read below lies within the first 128 bytes (the highest is index 126), so
      // this check keeps all indexing in range; longer buffers are accepted, and their extra bytes
      // only affect BufferLength.
      if(inData.Length < 128)
      {
        throw new ArgumentException("Expected buffer of at least 128 bytes");
      }

      // Verify header
      for(int i=0; i<EDIDHeader.Length; i++)
      {
        if(inData[i] != EDIDHeader[i])
        {
          throw new ArgumentException(string.Format("Invalid header at char {0}.\nExpected: \"{1:X2}, found: {2:X2}", i, EDIDHeader[i], inData[i]), "inData");
        }
      }

      // Manufacturer ID
      char[] mfgId = new char[3];
      // The three letters are packed as 5-bit codes across bytes 8 and 9, with 1 meaning 'A'. The
      // first comes from bits 6-2 of byte 8, the second joins bits 1-0 of byte 8 to bits 7-5 of
      // byte 9, and the third is bits 4-0 of byte 9. A code of 00001 gives 1 - 1 + 65 = 65, which
      // is 'A'.
      mfgId[0] = (char)(((inData[8] & 0x7C) >> 2) - 1 + 65);
      mfgId[1] = (char)(((inData[8] & 0x03) << 3 | (inData[9] & 0xE0) >> 5) - 1 + 65);
      mfgId[2] = (char)((inData[9] & 0x1F) - 1 + 65);
      ManufacturerID = new string(mfgId);
      // BitConverter reads in host byte order, which matches the little-endian layout of these
      // fields on little-endian machines.
      ProductID = BitConverter.ToUInt16(inData, 10);
      SerialNumber = BitConverter.ToUInt32(inData, 12);
      Week = inData[16];
      // Byte 17 holds the year as an offset from 1990.
      Year = inData[17] + 1990;

      // EDID version (Major and minor version numbers)
      Version = string.Format("{0}.{1}", inData[18], inData[19]);
      VersionMajor = inData[18];
      VersionMinor = inData[19];

      // Video input params
      Digital = (inData[20] & 0x80) == 0x80;

      // Max image size
      MaxHoriz = inData[21];
      MaxVert = inData[22];

      // Byte 23 stores (gamma - 1) * 100, so a stored 120 decodes to 1.2 + 1 = 2.2.
      DisplayGamma = ((float)inData[23] / 100.0f) + 1;

      // Preferred timing block
      MonitorSerialNumber = null;
      MonitorName = null;
      // Only the first descriptor with a nonzero pixel clock is treated as the preferred timing;
      // this flag makes later timing descriptors be skipped.
      bool foundPreferredTiming = false;
      // Steps through the descriptors at 54, 72, 90 and 108; a zero pixel clock in a descriptor's
      // first two bytes marks a display descriptor rather than a timing.
      for(int block=54; block<126; block += 18)
      {
        ushort PixelClock = BitConverter.ToUInt16(inData, block);

        if(PixelClock != 0)
        {
          if(!foundPreferredTiming)
          {
            // Found a detailed timing block
            // Note, need to only process the first detailed timing block for preferred timing

            // Horizontal pixels
            byte HAHi = inData[block + 4];
            // The low 8 bits come from block+2 and the high 4 bits from the upper nibble of
            // block+4, shifted left by 4 into bits 8-11. A low byte of 0x80 with an upper nibble
            // of 7 gives 0x80 + 0x700 = 1920.
            int HorizontalActive = inData[block + 2] + ((HAHi & 0xF0) << 4);

            // Vertical lines
            byte VHi = inData[block + 7];
            // Built the same way from block+5 and the upper nibble of block+7: 0x38 + 0x400 =
            // 1080.
            int VerticalActive = inData[block + 5] + ((VHi & 0xF0) << 4);

            // Width, height
            byte SizeInfo = inData[block + 14];

            // Width and height in mm share the nibbles of block+14: width takes the upper nibble
            // (masked, then shifted by 4) and height takes the lower nibble (shifted by 8). With
            // block+12 = 0x13, block+13 = 0x2B and SizeInfo = 0x21, width is 0x13 + 0x200 = 531
            // and height is 0x2B + 0x100 = 299.
            int PhysicalSizeHorz = inData[block + 12] + ((SizeInfo & 0xF0) << 4);
            int PhysicalSizeVert = inData[block + 13] + ((SizeInfo & 0x0F) << 8);

            PhysicalWidth = PhysicalSizeHorz;
            PhysicalHeight = PhysicalSizeVert;

            PixelWidth = HorizontalActive;
            PixelHeight = VerticalActive;

            HorizontalBorder = inData[block + 15];
            VerticalBorder = inData[block + 16];

            // Bit 7 of the last descriptor byte marks an interlaced timing.
            Interlaced = ((inData[block + 17] & 0x80) == 0x80);

            // A physical size of 0 x 0 has no aspect ratio
            if (PhysicalWidth != 0 || PhysicalHeight != 0)
            {
              // Get 16:9 ratio as well
              CALLABEX.IS.Libraries.CFractions.Fraction aspectRatio = CALLABEX.IS.Libraries.CFractions.Fraction.BuildFraction((double)PhysicalHeight / (double)PhysicalWidth, 20);
              // The height/width ratio is approximated by a continued-fraction expansion with
              // denominators of at most 20, and the denominator becomes AspectX. For example,
              // 299/531 ≈ 0.563 reduces to 9/16, giving 16:9. A result of 5/8 is reported as 16:10
              // instead of 8:5.
              if (aspectRatio.Denominator == 8 && aspectRatio.Numerator == 5)
              {
                  m_AspectX = 16;
                  m_AspectY = 10;
              }
              else
              {
                  m_AspectX = (int)aspectRatio.Denominator;
                  m_AspectY = (int)aspectRatio.Numerator;
              }
            }

            foundPreferredTiming = true;
          }
        }
        else
        {
          // Either monitor serial number (0xFF), date/serial number (0xFF), Colour (0xFB), or Monitor Name (0xFC)

          byte Msb = inData[block + 2];

          // A nonzero byte here only produces a console warning; the descriptor is still decoded
          // by its tag below.
          if(Msb != 0)
          {
            Console.WriteLine("WARNING: Unexpected value in EDID data block at {0}; expected: 0, found: {1}\nThis may indicate that monitor information data is corrupt", block+2, Msb);
          }

          // The tag byte at block+3 decides how the 13 text bytes starting at block+5 are used.
          byte dataType = inData[block + 3];

          switch (dataType)
          {
            case 0xF:
              // Intentionally blank
              {
                  break;
              }
            case 0xFF:
              // 0xFF contains codes (or serial numbers)
              {
                  // Trailing NULs, newlines and carriage returns are trimmed from the 13 ASCII
                  // bytes. If several descriptors carry this tag, the last one read wins.
                  MonitorSerialNumber = System.Text.Encoding.ASCII.GetString(inData, block + 5, 13).TrimEnd(new char[] { (char) 0x00, '\n', '\r' });
                  break;
              }
            case 0xFE:
              // 0xFE contains a text string, which is not stored
              {
                  // The decoded string is discarded, so this case has the same effect as the
                  // default case.
                  System.Text.Encoding.ASCII.GetString(inData, block + 5, 13).TrimEnd(new char[] { (char)0x00, '\n', '\r' });
                  break;
              }
            // As with the serial string, a later 0xFC descriptor overwrites an earlier name; both
            // stay null when no such descriptor is present.
            case 0xFC:
              // 0xFC is the monitor name
              MonitorName = System.Text.Encoding.ASCII.GetString(inData, block + 5, 13).TrimEnd(new char[] { (char)0x00, '\n', '\r' });
              break;
            default:
              // Anything else (0xF9, 0xFA, 0xFB, 0xFD, ...) is not supported
              break;
          }
        }
      }

      // This normally will be 0, but is specified for possible future extensions.
      NumExtensionBlocks = inData[126];

      Name = inName;
      Manufacturer = inManufacturer;
      FriendlyName = inFriendlyName;

      // Find the actual length of the non-zero data in the input buffer
      BufferLength = 0;
      // Scans backwards for the last nonzero byte, so zero padding after the data is not counted:
      // a 1024-byte array whose last nonzero byte is at index 127 gives 128. The header's 0xFF
      // bytes guarantee a result of at least 7.
      for(int i=inData.Length-1; i >= 0; i--)
      {
        if(inData[i] != 0x00)
        {
          BufferLength = i+1;
          break;
        }
      }
    }

    #region Properties

    [System.ComponentModel.Description("Description of the device")]
    public string Name { get; private set; }

    [System.ComponentModel.Description("Name of the device manufacturer")]
    public string Manufacturer { get; private set; }

    [System.ComponentModel.Description("Friendly name of the device")]
    public string FriendlyName { get; private set; }

    [System.ComponentModel.Description("Manufacturer ID")]
    public string ManufacturerID { get; private set; }

    [System.ComponentModel.Description("Product ID code")]
    public ushort ProductID { get; private set; }

    [System.ComponentModel.Description("Serial number")]
    public uint SerialNumber { get; private set; }

    [System.ComponentModel.Description("Week of manufacture")]
    public int Week { get; private set; }

    [System.ComponentModel.Description("Year of manufacture")]
    public int Year { get; private set; }

    [System.ComponentModel.Description("EDID version (Version number and revision number)")]
    public string Version { get; private set; }

    [System.ComponentModel.Description("EDID version number")]
    public byte VersionMajor { get; private set; }

    [System.ComponentModel.Description("EDID revision number")]
    public byte VersionMinor { get; private set; }

    [System.ComponentModel.Description("Specifies whether this is a digital or analogue signal")]
    public bool Digital { get; private set; }

    [System.ComponentModel.Description("Maximum horizontal image size (in cm)")]
    public byte MaxHoriz { get; private set; }

    [System.ComponentModel.Description("Maximum vertical image size (in cm)")]
    public byte MaxVert { get; private set; }

    [System.ComponentModel.Description("Display gamma")]
    public float DisplayGamma { get; private set; }

    [System.ComponentModel.Description("Physical width of display device (in mm)")]
    public int PhysicalWidth { get; private set; }

    [System.ComponentModel.Description("Physical height of device (in mm)")]
    public int PhysicalHeight { get; private set; }

    [System.ComponentModel.Description("Width of display in pixels")]
    public int PixelWidth { get; private set; }

    [System.ComponentModel.Description("Height of display in pixels")]
    public int PixelHeight { get; private set; }

    [System.ComponentModel.Description("Horizontal Border (in pixels representing only one side)")]
    public byte HorizontalBorder { get; private set; }

    [System.ComponentModel.Description("Vertical Border (in lines representing only one side)")]
    public byte VerticalBorder { get; private set; }

    [System.ComponentModel.Description("Interlaced or not")]
    public bool Interlaced { get; private set; }

    [System.ComponentModel.Description("This is the number of extension blocks which follow this block")]
    public byte NumExtensionBlocks { get; private set; }

    [System.ComponentModel.Description("The physical screen diagonal in mm")]
    public int PhysicalDiagonal
    {
        get
        {
            // The diagonal in mm is truncated, not rounded: 531 x 299 mm gives sqrt(371362) ≈
            // 609.4, so 609.
            return (int) Math.Sqrt ((double) (PhysicalWidth * PhysicalWidth + PhysicalHeight * PhysicalHeight));
        }
    }

    [System.ComponentModel.Description("Physical diagonal of the screen in inches")]
    public int PhysicalDiagonalInches
    {
        get
        {
            // Multiplies by the mm-to-inch factor (1/25.4) and truncates, so 609 mm gives 23.98,
            // reported as 23.
            return (int) (PhysicalDiagonal * 0.03937008f);
        }
    }

    [System.ComponentModel.Description("Horizontal component of the physical aspect ratio")]
    public int AspectX
    {
        get
        {
            return m_AspectX;
        }
    }

    [System.ComponentModel.Description("Vertical component of the physical aspect ratio")]
    public int AspectY
    {
        get
        {
            return m_AspectY;
        }
    }

    [System.ComponentModel.Description("Number of bytes of valid EDID data")]
    public int BufferLength { get; private set; }

    [System.ComponentModel.Description("Monitor Serial Number")]
    public string MonitorSerialNumber { get; private set; }

    [System.ComponentModel.Description("Monitor name")]
    public string MonitorName { get; private set; }

    #endregion
  }
}
