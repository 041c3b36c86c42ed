using System;
using System.Text;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace CALLABEX.EDID.ServiceReg
{
  /// <summary>
  /// Reads raw EDID values from the device registry keys of present monitors through SetupAPI.
  /// </summary>
  public class EDIDReader
  {
    #region Class-Constants
    
    // For Win32 APIs
    private const int NAME_SIZE = 128;

    // For SetupDiOpenDevRegKey
    private const uint DICS_FLAG_GLOBAL       = 0x00000001;	// Open information is stored as globals (that is, not per-profile) in the registry.
    private const uint DIREG_DEV              = 0x00000001;	// Open a device-specific key.
    // For RegEnumValue
    private const uint ERROR_SUCCESS          = 0;
    private const uint ERROR_NO_MORE_ITEMS    = 259;
    // For reg key security values
    private const uint KEY_QUERY_VALUE        = 0x0001;
    private const uint KEY_SET_VALUE          = 0x0002;
    private const uint KEY_CREATE_SUB_KEY     = 0x0004;
    private const uint KEY_ENUMERATE_SUB_KEYS = 0x0008;
    private const uint KEY_NOTIFY             = 0x0010;
    private const uint KEY_CREATE_LINK        = 0x0020;
    private const uint READ_CONTROL           = 0x00020000;

    private const uint STANDARD_RIGHTS_READ   = READ_CONTROL;

    private const uint STANDARD_RIGHTS_ALL    = 0x001F0000;

    private const uint SYNCHRONIZE            = 0x00100000;

    /// <summary>
    /// SYNCHRONIZE is masked out, matching the Win32 definitions of these access masks.
    /// </summary>
    private const uint KEY_ALL_ACCESS         = ((STANDARD_RIGHTS_ALL | KEY_QUERY_VALUE | KEY_SET_VALUE | KEY_CREATE_SUB_KEY | KEY_ENUMERATE_SUB_KEYS | KEY_NOTIFY | KEY_CREATE_LINK) & (~SYNCHRONIZE));
    private const uint KEY_READ               = ((STANDARD_RIGHTS_READ | KEY_QUERY_VALUE | KEY_ENUMERATE_SUB_KEYS | KEY_NOTIFY) & (~SYNCHRONIZE));
    private const int  INVALID_HANDLE_VALUE      = -1;
    // For SetupDiGetClassDevsEx
    private const uint DIGCF_PRESENT          = 0x00000002;

    #endregion

    #region Class-Structures

    [StructLayout(LayoutKind.Sequential)]
    private struct SP_DEVINFO_DATA
    {
        public uint cbSize;
        public Guid ClassGuid;
        public uint DevInst;
        public IntPtr Reserved;
    }

    private enum SPDRP : uint
    {
        SPDRP_DEVICEDESC          = 0x00000000, // DeviceDesc (R/W)
        SPDRP_HARDWAREID          = 0x00000001, // HardwareID (R/W)
        SPDRP_COMPATIBLEIDS       = 0x00000002, // CompatibleIDs (R/W)
        SPDRP_NTDEVICEPATHS       = 0x00000003, // trans name (R)
        SPDRP_SERVICE             = 0x00000004, // Service (R/W)
        SPDRP_CONFIGURATION       = 0x00000005, // Configuration (R/W)
        SPDRP_CONFIGURATIONVECTOR = 0x00000006, // Configuration vector (R/W)
        SPDRP_CLASS               = 0x00000007, // Class (R--tied to ClassGUID)
        SPDRP_CLASSGUID           = 0x00000008, // ClassGUID (R/W)
        SPDRP_DRIVER              = 0x00000009, // Driver (R/W)
        SPDRP_CONFIGFLAGS         = 0x0000000A, // ConfigFlags (R/W)
        SPDRP_MFG                 = 0x0000000B, // Mfg (R/W)
        SPDRP_FRIENDLYNAME        = 0x0000000C, // FriendlyName (R/W)
        SPDRP_LOCATION_INFORMATION= 0x0000000D, // LocationInformation (R/W)
        SPDRP_PHYSICAL_DEVICE_OBJECT_NAME = 0x0000000E, // PhysicalDeviceObjectName (R)
        SPDRP_CAPABILITIES        = 0x0000000F, // Capabilities (R)
        SPDRP_UI_NUMBER           = 0x00000010, // UiNumber (R)
        SPDRP_UPPERFILTERS        = 0x00000011, // UpperFilters (R/W)
        SPDRP_LOWERFILTERS        = 0x00000012, // LowerFilters (R/W)
        SPDRP_MAXIMUM_PROPERTY    = 0x00000013, // Upper bound on ordinals
    }

    #endregion

    #region Methods

    [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError=true)]
    static extern bool SetupDiGetDeviceRegistryProperty( 
        IntPtr DeviceInfoSet,
        ref SP_DEVINFO_DATA DeviceInfoData,
        SPDRP Property,
        out uint PropertyRegDataType,
        byte[] PropertyBuffer,
        uint PropertyBufferSize,
        out uint RequiredSize);

    [DllImport("setupapi.dll", CharSet=CharSet.Auto, SetLastError=true)]
    static extern IntPtr SetupDiOpenDevRegKey(IntPtr DeviceInfoSet,
        ref SP_DEVINFO_DATA DeviceInfoData, 
        uint Scope,
        uint HwProfile, 
        uint KeyType,
        uint samDesired);

    [DllImport("advapi32.dll", SetLastError=true)]
    static extern uint RegEnumValue(
        IntPtr hKey, 
        uint dwIndex,
        StringBuilder lpValueName,
        ref uint lpcValueName,
        IntPtr lpReserved,
        out uint lpType,
        byte[] lpData,
        ref uint lpcbData);

    [DllImport("advapi32.dll", SetLastError=true)]
    static extern int RegCloseKey(
        IntPtr hKey);

    [DllImport("setupapi.dll", CharSet=CharSet.Auto, SetLastError=true)]
    static extern IntPtr SetupDiGetClassDevsEx(
      ref Guid ClassGuid,
      IntPtr Enumerator,
      IntPtr hwndParent,
      uint Flags,
      IntPtr DeviceInfoSet,
      IntPtr MachineName,
      IntPtr Reserved);

    [DllImport("setupapi.dll", SetLastError=true)]
    static extern bool SetupDiEnumDeviceInfo(
        IntPtr DeviceInfoSet,
        uint MemberIndex,
        ref SP_DEVINFO_DATA DeviceInfoData);

    [DllImport("setupapi.dll", CharSet=CharSet.Auto, SetLastError=true)]
    static extern bool SetupDiDestroyDeviceInfoList(IntPtr hDevInfo);

    #endregion    
    
    #region Class-Methods

    /// <summary>
    /// Retrieve all EDID buffers from connected monitors.
    /// </summary>
    /// <returns>A collection if EDIDBuffers found.</returns>
    public static EDIDBuffer[] EnumDevices() 
    {
      IntPtr devInfo = IntPtr.Zero;
      
      List<EDIDBuffer> devices = new List<EDIDBuffer>();

      // Setup class GUID for monitors.
      Guid GUID_CLASS_MONITOR = new Guid(0x4d36e96e, 0xe325, 0x11ce, 0xbf, 0xc1, 0x08, 0x00, 0x2b, 0xe1,0x03, 0x18 );
      
      try
      {
        devInfo = SetupDiGetClassDevsEx(ref GUID_CLASS_MONITOR,//class GUID
                                        IntPtr.Zero, //enumerator
                                        IntPtr.Zero, //HWND
                                        DIGCF_PRESENT, // Flags
                                        IntPtr.Zero, // device info, create a new one.
                                        IntPtr.Zero, // machine name, local machine
                                        IntPtr.Zero);// reserved
    
        // Failure comes back as INVALID_HANDLE_VALUE, not zero, so this check does not catch it.
        if (IntPtr.Zero != devInfo)
        {
          int errorCode = Marshal.GetLastWin32Error();
          uint i = 0;
          
          // Enumeration stops only once SetupDiEnumDeviceInfo reports ERROR_NO_MORE_ITEMS through
          // the last-error value.
          while (errorCode != ERROR_NO_MORE_ITEMS)
          {
            SP_DEVINFO_DATA devInfoData = new SP_DEVINFO_DATA();
            // cbSize must match the native struct size, or the enumeration call fails.
            devInfoData.cbSize = (uint) Marshal.SizeOf(devInfoData); 
            if (SetupDiEnumDeviceInfo(devInfo, i, ref devInfoData))
            {
              EDIDBuffer buffer = ReadEDIDDataFromDevice(devInfo, devInfoData);
              if (!buffer.IsEmpty)
              {
                devices.Add(buffer);
              }
            }
            // Reads the last error after every call, because a successful call may leave the
            // previous value in place.
            errorCode = Marshal.GetLastWin32Error();
            i++;
          }
        }
      }
      finally
      {
        // Runs even when device reading throws, so the device list handle is always released.
        SetupDiDestroyDeviceInfoList(devInfo);
      }
      
      return devices.ToArray();
    }
    
    /// <summary>
    /// Read the EDID buffer from the specific device
    /// </summary>
    /// <param name="devInfo">The device information set (from EnumDevices)</param>
    /// <param name="devInfoData">The device information data (from EnumDevices)</param>
    /// <returns>EDIDBuffer - <see cref="EDIDBuffer.IsEmpty"/> will be true if no valid device</returns>
    private static EDIDBuffer ReadEDIDDataFromDevice(IntPtr devInfo, SP_DEVINFO_DATA devInfoData)
    {
      EDIDBuffer buffer = EDIDBuffer.Empty;
      
      // grab the name 
      string deviceName = GetDeviceString(devInfo, devInfoData, SPDRP.SPDRP_DEVICEDESC);
      string friendlyName = GetDeviceString(devInfo, devInfoData, SPDRP.SPDRP_FRIENDLYNAME);
      string manufacturer = GetDeviceString(devInfo, devInfoData, SPDRP.SPDRP_MFG);
      
      // find the device registry key
      const uint DIREG_DEV = 0x00000001;
      // Opens the global hardware key read-only; the EDID value lives under this key.
      IntPtr hDevRegKey = SetupDiOpenDevRegKey(devInfo, ref devInfoData, DICS_FLAG_GLOBAL, 0, DIREG_DEV, KEY_READ );
      
      // ToInt32 throws OverflowException on 64-bit if the handle does not fit in 32 bits.
      if (-1 != hDevRegKey.ToInt32())
      {
        const uint ERROR_SUCCESS       = 0;
        const uint ERROR_NO_MORE_ITEMS = 259;
  
        uint result;
        const uint KEYNAME_SIZE = 128;
        const uint BUFFER_SIZE = 1024;
        // Reset inside the loop, because each RegEnumValue call writes back the length of the name
        // it returned.
        uint keyNameSize = KEYNAME_SIZE;
        uint valueType;
        uint dataSize;
        uint i = 0;

        StringBuilder valueName = new StringBuilder( NAME_SIZE );
        
        byte[] dataBuffer;
        
        result = ERROR_SUCCESS;
        
        while(result != ERROR_NO_MORE_ITEMS)
        {
          // A fresh 1024-byte buffer each pass, so the stored EDID array keeps this full size with
          // zero padding. BufferLength later trims the padding off.
          dataBuffer = new byte[BUFFER_SIZE];
          dataSize = (uint) dataBuffer.Length;
          keyNameSize = KEYNAME_SIZE;
          // ERROR_MORE_DATA or any other error skips this index and moves on; only
          // ERROR_NO_MORE_ITEMS ends the loop.
          result = RegEnumValue(hDevRegKey, i, valueName, ref keyNameSize, IntPtr.Zero, out valueType, dataBuffer, ref dataSize);
          
          if (ERROR_SUCCESS == result)
          {
              // Case-sensitive comparison against the value name.
              if (string.Compare(valueName.ToString(), "EDID", false) == 0)
              {
                buffer = new EDIDBuffer(deviceName, manufacturer, friendlyName, dataBuffer);
                // The key is still closed after this break.
                break;
              }
          }
          
          i++;
        }
        
        // be good and close key
        RegCloseKey(hDevRegKey);
      }
      else
      {
        int errorCode = Marshal.GetLastWin32Error();
        // Thrown out of EnumDevices, so one monitor whose key cannot be opened aborts the whole
        // enumeration.
        throw new Win32Exception(errorCode, "Unable to open device registry key");
      }

      return buffer;
    }

    /// <summary>
    /// Get a string given the device and a requested property
    /// </summary>
    /// <param name="devInfo"></param>
    /// <param name="devInfoData"></param>
    /// <param name="inProperty"></param>
    /// <returns></returns>
    private static string GetDeviceString(IntPtr devInfo, SP_DEVINFO_DATA devInfoData, SPDRP inProperty)
    {
      string str;
      
      SPDRP Property = inProperty;
      const uint BYTE_SIZE = 1024;
      byte[] PropertyBuffer = new byte[BYTE_SIZE];
      uint PropertyBufferSize = BYTE_SIZE;
      uint PropertyRegDataType;
      uint RequiredSize;
      
      // A property larger than 1024 bytes, or one that is missing, yields an empty string.
      if (SetupDiGetDeviceRegistryProperty(devInfo, ref devInfoData, Property, out PropertyRegDataType, PropertyBuffer, PropertyBufferSize, out RequiredSize))
      {
        // On Vista (or Win 64-bit) the output buffer length is larger than is actually used
        str = System.Text.Encoding.Unicode.GetString(PropertyBuffer).TrimEnd(new char[] { (char)0x00 });
      }
      else
      {
        // An absent property gives an empty string, never null.
        str = string.Empty;
      }

      return str;
    }

    #endregion
  }
}
