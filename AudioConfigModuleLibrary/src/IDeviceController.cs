/*
 * Lets callers list devices and get or set the active device.
 */
namespace AudioConfigModuleLibrary
{
    public interface IDeviceController
    {
        string DeviceNames { get; }

        string ActiveDevice { get; set; }
    }
}
