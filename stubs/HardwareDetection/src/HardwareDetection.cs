// Stand-in for the hardware-detection COM library (Windows-only interop). It lists this machine's video input devices
// from Linux's video4linux names (/sys/class/video4linux/*/name); a machine without capture devices has none.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CALLABEX.HardwareDetectionCOMLib
{
    public interface IDeviceInfo
    {
        string Name { get; }
    }

    public interface IDeviceInfoList
    {
        int Count { get; }
        IDeviceInfo GetItem(int index);
    }

    public class HardwareDetection : IDisposable
    {
        const string VideoDevices = "/sys/class/video4linux";

        public IDeviceInfoList GetVideoInputDevices()
        {
            var names = Directory.Exists(VideoDevices)
                ? Directory.GetDirectories(VideoDevices).Select(d => Path.Combine(d, "name")).Where(File.Exists).Select(f => File.ReadAllText(f).Trim())
                : Enumerable.Empty<string>();
            return new DeviceInfoList(names.Select(n => (IDeviceInfo)new DeviceInfo(n)).ToList());
        }

        public void Dispose()
        {
        }

        class DeviceInfo : IDeviceInfo
        {
            public DeviceInfo(string name)
            {
                Name = name;
            }

            public string Name { get; private set; }
        }

        class DeviceInfoList : IDeviceInfoList
        {
            readonly List<IDeviceInfo> devices;

            public DeviceInfoList(List<IDeviceInfo> devices)
            {
                this.devices = devices;
            }

            public int Count
            {
                get { return devices.Count; }
            }

            public IDeviceInfo GetItem(int index)
            {
                return devices[index];
            }
        }
    }
}
