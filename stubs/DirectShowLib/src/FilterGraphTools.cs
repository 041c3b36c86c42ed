// Stand-in for DirectShow.NET's graph helpers (DirectShowLib.Utils): filters added by device path or class id, and the graph
// saved to and loaded from a file. A device filter here is a filter with one input and one output pin that keeps its
// device path; a filter added by class id is the one installed for it (see AddFilterFromClsid); the graph file is XML (filters, pins and connections), not DirectShow's structured storage.
namespace DirectShowLib.Utils
{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Xml.Linq;
    using DirectShowLib.BDA;
    using Microsoft.Win32;

    public static class FilterGraphTools
    {
        public static IBaseFilter AddFilterByDevicePath(IGraphBuilder graphBuilder, string devicePath, string name)
        {
            var filter = new Filter(Guid.Empty, PinDirection.Input, PinDirection.Output) { DevicePath = devicePath };
            DsError.ThrowExceptionForHR(graphBuilder.AddFilter(filter, name));
            return filter;
        }

        /// <summary>
        /// Creates the filter installed for the class id, as DirectShow does: a network provider for a network provider's
        /// class id; the class registered under HKEY_CLASSES_ROOT\CLSID\{CLSID}\InprocServer32 (its Class and CodeBase
        /// values, as .NET's registration of a COM class writes them); else a plain filter.
        /// </summary>
        public static IBaseFilter AddFilterFromClsid(IGraphBuilder graphBuilder, Guid clsid, string name)
        {
            Filter filter;
            using (RegistryKey server = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + clsid.ToString("B").ToUpperInvariant() + @"\InprocServer32"))
            {
                filter = NetworkProvider.ClassIds.Contains(clsid) ? new NetworkProvider(clsid)
                    : server != null ? (Filter)Assembly.LoadFrom((string)server.GetValue("CodeBase")).CreateInstance((string)server.GetValue("Class"))
                    : new Filter(clsid, PinDirection.Input, PinDirection.Output);
            }
            DsError.ThrowExceptionForHR(graphBuilder.AddFilter(filter, name));
            return filter;
        }

        public static void SaveGraphFile(IGraphBuilder graphBuilder, string fileName)
        {
            var filters = ((FilterGraph)graphBuilder).Filters;
            var pins = filters.SelectMany(filter => filter.Pins).ToList();
            new XElement("graph",
                filters.Select(filter => new XElement("filter",
                    new XAttribute("name", filter.Name), new XAttribute("clsid", filter.ClassId), new XAttribute("device", filter.DevicePath ?? string.Empty),
                    filter.Pins.Select(pin => new XElement("pin", new XAttribute("name", pin.Name), new XAttribute("direction", pin.Direction))))),
                pins.Where(pin => pin.Direction == PinDirection.Output && pin.ConnectedTo != null).Select(pin =>
                    new XElement("connection", new XAttribute("from", pins.IndexOf(pin)), new XAttribute("to", pins.IndexOf(pin.ConnectedTo)))))
                .Save(fileName);
        }

        /// <summary>
        /// Adds the saved filters to the graph and connects their pins as they were.
        /// </summary>
        public static void LoadGraphFile(IGraphBuilder graphBuilder, string fileName)
        {
            var graph = XElement.Load(fileName);
            foreach (var saved in graph.Elements("filter"))
            {
                var filter = new Filter(new Guid((string)saved.Attribute("clsid"))) { DevicePath = (string)saved.Attribute("device") };
                filter.Pins.AddRange(saved.Elements("pin").Select(pin =>
                    new Pin(filter, (string)pin.Attribute("name"), (PinDirection)Enum.Parse(typeof(PinDirection), (string)pin.Attribute("direction")))));
                DsError.ThrowExceptionForHR(graphBuilder.AddFilter(filter, (string)saved.Attribute("name")));
            }
            var pins = graph.Elements("filter").SelectMany(saved => ((FilterGraph)graphBuilder).Filters.Single(f => f.Name == (string)saved.Attribute("name")).Pins).ToList();
            foreach (var connection in graph.Elements("connection"))
            {
                DsError.ThrowExceptionForHR(graphBuilder.Connect(pins[(int)connection.Attribute("from")], pins[(int)connection.Attribute("to")]));
            }
        }
    }
}
