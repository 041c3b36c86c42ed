// Stand-in for OpenHardwareMonitor's hardware library, which no registry serves and which reads the sensors through a
// Windows kernel driver. With HDDEnabled it offers one hardware item for each of this machine's fixed drives, with a
// "Used Space" load sensor (percent) read from the drive's own figures.
using System.IO;
using System.Linq;

namespace OpenHardwareMonitor.Hardware
{
    public interface ISettings
    {
    }

    public enum SensorType
    {
        Load
    }

    public class Identifier
    {
        readonly string path;

        public Identifier(params string[] parts)
        {
            path = "/" + string.Join("/", parts);
        }

        public override string ToString()
        {
            return path;
        }
    }

    public interface ISensor
    {
        Identifier Identifier { get; }
        string Name { get; }
        SensorType SensorType { get; }
        float? Value { get; }
        IHardware Hardware { get; }
    }

    public interface IHardware
    {
        ISensor[] Sensors { get; }
        IHardware[] SubHardware { get; }
        void Update();
    }

    public class Computer
    {
        public Computer(ISettings settings)
        {
            Hardware = new IHardware[0];
        }

        public bool HDDEnabled { get; set; }

        public IHardware[] Hardware { get; private set; }

        public void Open()
        {
            if (HDDEnabled)
            {
                Hardware = DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Fixed && d.IsReady && d.TotalSize > 0)
                    .Select((d, i) => (IHardware)new Drive(d.RootDirectory.FullName, i)).ToArray();
            }
        }

        class Drive : IHardware, ISensor
        {
            readonly string root;

            public Drive(string root, int index)
            {
                this.root = root;
                Identifier = new Identifier("hdd", index.ToString(), "load", "0");
                Update();
            }

            public ISensor[] Sensors { get { return new ISensor[] { this }; } }
            public IHardware[] SubHardware { get { return new IHardware[0]; } }
            public Identifier Identifier { get; private set; }
            public string Name { get { return "Used Space " + root; } }
            public SensorType SensorType { get { return SensorType.Load; } }
            public float? Value { get; private set; }
            public IHardware Hardware { get { return this; } }

            public void Update()
            {
                var drive = new DriveInfo(root);
                Value = 100f * (drive.TotalSize - drive.TotalFreeSpace) / drive.TotalSize;
            }
        }
    }
}
