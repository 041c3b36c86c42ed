/*
 * Software sensors that read a fresh value on each poll. They cover handle counts and private
 * memory summed over every process of a name, total CPU time, any performance counter scaled to a
 * chosen unit, and free drive space. Values are rounded to two decimals, except where a count or
 * text is returned.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace HmsModule
{
    /// <summary>
    /// A sensor of a process, by name; the service's own process when none is named.
    /// </summary>
    public abstract class ProcessSensor : ThresholdSensor, ISoftwareSensor
    {
        public string Process { get; set; }

        protected Process[] Processes()
        {
            // A null or empty name measures this process; a name with no running process gives an
            // empty array, so the sums below read 0.
            return string.IsNullOrEmpty(Process)
                ? new[] { System.Diagnostics.Process.GetCurrentProcess() }
                : System.Diagnostics.Process.GetProcessesByName(Process);
        }
    }

    public class HandleCountSensor : ProcessSensor
    {
        public override object CurrentValue()
        {
            return Processes().Sum(process => process.HandleCount);
        }
    }

    /// <summary>
    /// Private memory in MB.
    /// </summary>
    public class MemoryUsageSensor : ProcessSensor
    {
        public override object CurrentValue()
        {
            // Bytes to MB: 1048576 is 1024 squared, so 52428800 bytes reads 50.
            return Math.Round(Processes().Sum(process => process.PrivateMemorySize64) / 1048576.0, 2);
        }
    }

    /// <summary>
    /// The processor time of all processors, in percent.
    /// </summary>
    public class TotalCpuUsage : ThresholdSensor
    {
        private readonly PerformanceCounter counter = new PerformanceCounter("Processor", "% Processor Time", "_Total");

        public override object CurrentValue()
        {
            // NextValue compares two samples, so the first reading after the counter is created is
            // 0.
            return Math.Round(counter.NextValue(), 2);
        }
    }

    /// <summary>
    /// Any performance counter, named by the Category, Counter and Instance attributes, in the Format given.
    /// </summary>
    public class PerformanceMonitorSensor : ThresholdSensor
    {
        private PerformanceCounter counter;
        private PerfMonFormats format = PerfMonFormats.Decimal;

        public string Category { get; set; }
        public string Counter { get; set; }
        public string Instance { get; set; }

        public void SetFormat(string value)
        {
            // The match ignores case, so "mb" selects MB; an unknown name throws ArgumentException
            // and leaves the format at Decimal.
            format = (PerfMonFormats)Enum.Parse(typeof(PerfMonFormats), value, true);
        }

        public override object CurrentValue()
        {
            // The counter is created on first read, so Category, Counter and Instance can be set
            // after construction; a null Instance becomes empty, for counters that have no
            // instances.
            counter = counter ?? new PerformanceCounter(Category, Counter, Instance ?? string.Empty);
            double value = counter.NextValue();
            switch (format)
            {
                case PerfMonFormats.KiloBytes:
                case PerfMonFormats.KB:
                    return Math.Round(value / 1024, 2);
                case PerfMonFormats.MegaBytes:
                case PerfMonFormats.MB:
                    return Math.Round(value / 1048576, 2);
                case PerfMonFormats.GigaBytes:
                case PerfMonFormats.GB:
                    return Math.Round(value / 1073741824, 2);
                case PerfMonFormats.TeraBytes:
                case PerfMonFormats.TB:
                    return Math.Round(value / 1099511627776, 2);
                case PerfMonFormats.Number:
                    // Number truncates toward zero, so 12.9 gives 12; Time treats the value as
                    // seconds, so 90 gives 00:01:30.
                    return (long)value;
                case PerfMonFormats.Time:
                    return TimeSpan.FromSeconds(value).ToString();
                default:
                    return Math.Round(value, 2);
            }
        }
    }

    /// <summary>
    /// Free space in GB on the Drive attribute's drive, C: by default.
    /// </summary>
    public class TotalFreeHddSpace : ThresholdSensor
    {
        private string drive = @"C:\";

        public string Drive
        {
            get { return drive; }
            set { drive = value; }
        }

        public override object CurrentValue()
        {
            // Free space available to the current user, in GB: 1073741824 is 1024 cubed.
            return Math.Round(new DriveInfo(Drive).AvailableFreeSpace / 1073741824.0, 2);
        }
    }
}
