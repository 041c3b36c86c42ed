/*
 * Pairs a monitor's description, manufacturer and friendly-name strings with the raw bytes of its
 * EDID registry value, as passed from EDIDReader to EDIDData; the properties are set only by the
 * constructor.
 */
namespace CALLABEX.EDID.ServiceReg
{
  // C# wrapper class
  public struct EDIDBuffer
  {
    public EDIDBuffer(string inDeviceName, string inManufacturer, string inFriendlyName, byte[] inDataBuffer)
      : this()
    {
      DeviceName = inDeviceName;
      Manufacturer = inManufacturer;
      FriendlyName = inFriendlyName;
      DataBuffer = inDataBuffer;
    }

    #region Properties

    public string DeviceName { get; private set; }

    public byte[] DataBuffer { get; private set; }

    public string Manufacturer { get; private set; }

    public string FriendlyName { get; private set; }

    #endregion

    #region Methods

    public static readonly EDIDBuffer Empty = new EDIDBuffer(string.Empty, string.Empty, string.Empty, null);

    /// <summary>
    /// True only when all three strings are null or empty and the byte array is null or
    /// zero-length, as in Empty; any populated field makes it false.
    /// </summary>
    public bool IsEmpty
    {
      get
      {
      	return string.IsNullOrEmpty(DeviceName) && string.IsNullOrEmpty(Manufacturer) && string.IsNullOrEmpty(FriendlyName) && (DataBuffer == null || DataBuffer.Length <= 0);
      }
    }

    /// <summary>
    /// Hex dump with 16 bytes per line, each line started by a newline, so the output begins with
    /// one; DataBuffer must not be null here.
    /// </summary>
    public override string ToString()
    {
      System.Text.StringBuilder str = new System.Text.StringBuilder();
      for (int i = 0; i < DataBuffer.Length; i++)
      {
        if ((i % 16) == 0)
          str.Append("\n");
        str.Append(string.Format("{0:X2} ", DataBuffer[i]));
      }

      return str.ToString();
    }

    #endregion
  }
}
