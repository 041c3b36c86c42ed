/*
 * Holds the string bounds and step of a Level argument, and the device-driver command prefix.
 */
namespace HmsModule
{
    public class LevelData
    {
        public string Min { set; get; }
        public string Max { set; get; }
        public bool HasValue { set; get; }
        public string Step { set; get; }
    }

    public class DriverCommands
    {
        public const string DeviceDriverCmd = @"command?";
    }
}
