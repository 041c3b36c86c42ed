/*
 * Keeps a process-wide cache of decoded EDIDData objects and answers index-based queries from it.
 * The static constructor fills the cache through RefreshDevices, which has EDIDReader enumerate
 * monitor buffers and then decodes each one. An empty result leaves the cache null, and the
 * private Devices property re-runs the enumeration whenever it finds the cache null, so with no
 * monitors every query enumerates again. Each accessor checks the index against NumDevices; when
 * it is out of range, it returns an empty string, or false with a zeroed block.
 */
namespace CALLABEX.EDID.ServiceReg
{
  using System;

  public static class EDIDStore
  {
    static EDIDStore()
    {
      // An exception thrown here, such as one from a buffer with a bad header, surfaces as a
      // TypeInitializationException on first use of the class.
      RefreshDevices();
    }

    public static void RefreshDevices()
    {
      EDIDBuffer[] edidBuffers = EDIDReader.EnumDevices();
      
      if(edidBuffers != null && edidBuffers.Length > 0)
      {
        EDIDData[] devices = new EDIDData[edidBuffers.Length];
          
        for(int i=0; i<edidBuffers.Length; i++)
        {
          // Fills a local array, so the cache is replaced only once every entry has been decoded.
          devices[i] = new EDIDData(edidBuffers[i]);
        }

        m_Devices = devices;
      }
      else
      {
        // Setting null rather than an empty array makes the next read of Devices enumerate again.
        m_Devices = null;
      }
    }

    public static int NumDevices()
    {
      // Reading Devices may itself run RefreshDevices when the cache is null, so the count can
      // differ between calls.
      if (Devices != null)
        return Devices.Length;
      else
        return 0;
    }

    /// <summary>
    /// Retrieve the device name of the specified index
    /// </summary>
    /// <param name="inDeviceIndex"></param>
    /// <returns></returns>
    public static string GetDeviceName(int inDeviceIndex)
    {
      // The index is checked against the cache as it is at this moment; a RefreshDevices call
      // between queries can change which monitor an index refers to.
      if (inDeviceIndex >= 0 && inDeviceIndex < NumDevices())
        return Devices[inDeviceIndex].Name;
      else
        return string.Empty;
    }

    /// <summary>
    /// Retrieve the friendly name of the specified index
    /// </summary>
    /// <param name="inDeviceIndex"></param>
    /// <returns></returns>
    public static string GetFriendlyName(int inDeviceIndex)
    {
      if (inDeviceIndex >= 0 && inDeviceIndex < NumDevices())
        return Devices[inDeviceIndex].FriendlyName;
      else
        return string.Empty;
    }

    /// <summary>
    /// Retrieve the manufacturer's name of the specified index
    /// </summary>
    /// <param name="inDeviceIndex"></param>
    /// <returns></returns>
    public static string GetManufacturer(int inDeviceIndex)
    {
      if (inDeviceIndex >= 0 && inDeviceIndex < NumDevices())
        return Devices[inDeviceIndex].Manufacturer;
      else
        return string.Empty;
    }

    /// <summary>
    /// Retrieve the EDID info block of the specified index
    /// </summary>
    /// <param name="inDeviceIndex"></param>
    /// <param name="outBuffer"></param>
    /// <returns></returns>
    public static bool GetInfoBlock(int inDeviceIndex, out EDIDBlock outBuffer)
    {
      // A struct local counts as assigned only once every field is set, so any field added to
      // EDIDBlock must also be copied below, or this method will not compile.
      EDIDBlock block;
      
      if (inDeviceIndex >= 0 && inDeviceIndex < NumDevices())
      {
          block.ProductID = Devices[inDeviceIndex].ProductID;
          block.SerialNumber = Devices[inDeviceIndex].SerialNumber;
          block.Week = Devices[inDeviceIndex].Week;
          block.Year = Devices[inDeviceIndex].Year;
          block.VersionMajor = Devices[inDeviceIndex].VersionMajor;
          block.VersionMinor = Devices[inDeviceIndex].VersionMinor;
          block.Digital = Devices[inDeviceIndex].Digital;
          block.MaxHoriz = Devices[inDeviceIndex].MaxHoriz;
          block.MaxVert = Devices[inDeviceIndex].MaxVert;
          block.DisplayGamma = Devices[inDeviceIndex].DisplayGamma;
          block.PhysicalWidth = Devices[inDeviceIndex].PhysicalWidth;
          block.PhysicalHeight = Devices[inDeviceIndex].PhysicalHeight;
          block.PixelWidth = Devices[inDeviceIndex].PixelWidth;
          block.PixelHeight = Devices[inDeviceIndex].PixelHeight;
          block.HorizontalBorder = Devices[inDeviceIndex].HorizontalBorder;
          block.VerticalBorder = Devices[inDeviceIndex].VerticalBorder;
          block.Interlaced = Devices[inDeviceIndex].Interlaced;
          block.NumExtensionBlocks = Devices[inDeviceIndex].NumExtensionBlocks;
          block.PhysicalDiagonal = Devices[inDeviceIndex].PhysicalDiagonal;
          block.PhysicalDiagonalInches = Devices[inDeviceIndex].PhysicalDiagonalInches;
          block.AspectX = Devices[inDeviceIndex].AspectX;
          block.AspectY = Devices[inDeviceIndex].AspectY;
          block.BufferLength = Devices[inDeviceIndex].BufferLength;
          block.MonitorSerialNumber = Devices[inDeviceIndex].MonitorSerialNumber;
          block.MonitorName = Devices[inDeviceIndex].MonitorName;

        outBuffer = block;
        return true;
      }
      else
      {
        // An out-of-range index yields an all-default block: zero numbers, false flags and null
        // strings.
        outBuffer = new EDIDBlock();
        return false;
      }
    }

    /// <summary>
    /// Retrieve the EDID info block of the specified index
    /// </summary>
    /// <param name="inDeviceIndex"></param>
    /// <param name="outBuffer"></param>
    /// <returns></returns>
    public static bool GetInfoBlock(int inDeviceIndex, System.IntPtr outBuffer)
    {
      EDIDBlock block;
      bool found = GetInfoBlock(inDeviceIndex, out block);
      // The block is written even when found is false, so outBuffer must always point to at least
      // Marshal.SizeOf(typeof(EDIDBlock)) bytes of writable memory.
      System.Runtime.InteropServices.Marshal.StructureToPtr(block, outBuffer, true);
      return found;
    }

    #region Properties

    private static EDIDData[] Devices
    {
      get
      {
        // Lazy refill: a cache left null by an empty enumeration is rebuilt on the next access.
        if (m_Devices == null)
          RefreshDevices();

        return m_Devices;
      }
    }

    private static EDIDData[] m_Devices = null;
    #endregion
  }
}
