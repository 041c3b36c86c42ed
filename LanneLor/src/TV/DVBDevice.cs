using System.Xml.Serialization;

using DirectShowLib;
using DirectShowLib.BDA;

using LanneLor.TV.DBA;

namespace LanneLor.TV
{
    /// <summary>
    /// unInitialized is the zero value, so a default field starts there.
    /// </summary>
    public enum StreamingState
    {
        unInitialized,
		Initialized,
		Running,
		Paused,
		Stopped
    };

    public enum CardType
    {
        BDA,
        Analog,
        Analog_MCE
    };

    public delegate void OnPMTDataEventHandler(byte[] pmtData);
    /// <summary>
    /// Same name as the delegate in LanneLor.TV.Scanning but a different argument type; qualify it
    /// with its namespace where both are imported.
    /// </summary>
    public delegate void OnSignalEventHandler(object sender, DVBSignalEventArgs e);

}
