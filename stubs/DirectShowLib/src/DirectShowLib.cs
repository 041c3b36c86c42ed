// Stand-in for DirectShow.NET (DirectShowLib) and the DirectShow filter graph it wraps, for the LanneLor TV library.
// DirectShow is a Windows media engine over COM devices; here the graph, its filters and pins are plain managed objects:
// the graph keeps the filters added to it, the connections made between their pins and its run state. No media flows,
// no device is opened, no window is drawn into, and nothing is registered with the system.
namespace DirectShowLib
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.InteropServices;

    public enum FilterState
    {
        Stopped,
        Paused,
        Running
    }

    public enum PinDirection
    {
        Input,
        Output
    }

    public enum MPEG2Program
    {
        ElementaryStream = 1
    }

    public enum MediaSampleContent
    {
        TransportPacket,
        ElementaryStream,
        Mpeg2PSI,
        TransportPayload
    }

    public enum VMR9Mode
    {
        Windowed = 1,
        Windowless = 2,
        Renderless = 4
    }

    public enum VMR9AspectRatioMode
    {
        None,
        LetterBox
    }

    public interface IPin
    {
    }

    public interface IBaseFilter
    {
    }

    public interface IFilterGraph
    {
        int AddFilter(IBaseFilter pFilter, string pName);
    }

    public interface IGraphBuilder : IFilterGraph
    {
        int Connect(IPin ppinOut, IPin ppinIn);

        int Render(IPin ppinOut);
    }

    public interface IFilterGraph2 : IGraphBuilder
    {
    }

    public interface IMediaControl
    {
        int Run();

        int Pause();

        int StopWhenReady();

        int GetState(int msTimeout, out FilterState pfs);
    }

    public interface IMediaSample
    {
    }

    public interface ISampleGrabberCB
    {
        int SampleCB(double SampleTime, IMediaSample pSample);

        int BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen);
    }

    public interface IKsPropertySet
    {
    }

    public interface IPersistStream
    {
    }

    public class AMMediaType
    {
        public Guid majorType;
        public Guid subType;
    }

    public static class MediaType
    {
        public static readonly Guid Video = new Guid("73646976-0000-0010-8000-00AA00389B71");
        public static readonly Guid Audio = new Guid("73647561-0000-0010-8000-00AA00389B71");
    }

    public static class MediaSubType
    {
        public static readonly Guid Mpeg2Video = new Guid("e06d8026-db46-11cf-b4d1-00805f6cbbea");
        public static readonly Guid Mpeg2Audio = new Guid("e06d802b-db46-11cf-b4d1-00805f6cbbea");
    }

    public interface IMpeg2Demultiplexer
    {
        int CreateOutputPin(AMMediaType pMediaType, string pszPinName, out IPin ppIPin);
    }

    public interface IMPEG2PIDMap
    {
        int MapPID(int culPID, int[] pulPID, MediaSampleContent MediaSampleContent);
    }

    public interface IMPEG2StreamIdMap
    {
        int MapStreamId(int ulStreamId, MPEG2Program MediaSampleContent, int ulSubstreamFilterValue, int iDataOffset);
    }

    public interface IVMRFilterConfig9
    {
        int SetRenderingMode(VMR9Mode Mode);

        int SetNumberOfStreams(int dwMaxStreams);
    }

    public interface IVMRMixerControl9
    {
        int SetOutputRect(int dwStreamID, ref NormalizedRect pRect);
    }

    public interface IVMRWindowlessControl9
    {
        int SetVideoPosition(DsRect lpSRCRect, DsRect lpDSTRect);

        int SetAspectRatioMode(VMR9AspectRatioMode AspectRatioMode);

        int SetVideoClippingWindow(IntPtr hwnd);

        int RepaintVideo(IntPtr hwnd, IntPtr hdc);

        int DisplayModeChanged();
    }

    public struct NormalizedRect
    {
        public float left;
        public float top;
        public float right;
        public float bottom;

        public NormalizedRect(float l, float t, float r, float b)
        {
            left = l;
            top = t;
            right = r;
            bottom = b;
        }
    }

    public class DsRect
    {
        public int left;
        public int top;
        public int right;
        public int bottom;

        public static DsRect FromRectangle(Rectangle r)
        {
            return new DsRect { left = r.Left, top = r.Top, right = r.Right, bottom = r.Bottom };
        }
    }

    /// <summary>
    /// The HRESULTs the graph gives back.
    /// </summary>
    public static class DsResults
    {
        public const int E_Pointer = unchecked((int)0x80004003);
        public const int E_AlreadyConnected = unchecked((int)0x80040204);
        public const int E_InvalidDirection = unchecked((int)0x80040208);
        public const int E_NotInGraph = unchecked((int)0x80040227);
    }

    public static class DsError
    {
        public static void ThrowExceptionForHR(int hr)
        {
            if (hr < 0)
            {
                // Any failing hr gives a COMException with this fixed message; DirectShowLib puts
                // the DirectShow error text in it.
                throw new COMException("DirectShow call failed", hr);
            }
        }
    }

    /// <summary>
    /// A pin of a filter, with the pin it is connected to and the PIDs or stream ids mapped to it.
    /// </summary>
    public class Pin : IPin, IMPEG2PIDMap, IMPEG2StreamIdMap
    {
        public Pin(Filter filter, string name, PinDirection direction)
        {
            Filter = filter;
            Name = name;
            Direction = direction;
        }

        public Filter Filter { get; private set; }

        public string Name { get; private set; }

        public PinDirection Direction { get; private set; }

        public AMMediaType MediaType { get; set; }

        public Pin ConnectedTo { get; set; }

        public readonly List<int> MappedPids = new List<int>();

        public readonly List<int> MappedStreamIds = new List<int>();

        public int MapPID(int culPID, int[] pulPID, MediaSampleContent MediaSampleContent)
        {
            MappedPids.AddRange(pulPID.Take(culPID));
            return 0;
        }

        public int MapStreamId(int ulStreamId, MPEG2Program MediaSampleContent, int ulSubstreamFilterValue, int iDataOffset)
        {
            MappedStreamIds.Add(ulStreamId);
            return 0;
        }
    }

    /// <summary>
    /// A filter: its name in the graph, its class and its pins.
    /// </summary>
    public class Filter : IBaseFilter
    {
        public readonly List<Pin> Pins = new List<Pin>();

        public Filter(Guid classId, params PinDirection[] pins)
        {
            ClassId = classId;
            foreach (PinDirection direction in pins)
            {
                Pins.Add(new Pin(this, direction == PinDirection.Input ? "In" : "Out", direction));
            }
        }

        public Guid ClassId { get; private set; }

        public string Name { get; set; }

        public string DevicePath { get; set; }

        public FilterGraph Graph { get; set; }
    }

    /// <summary>
    /// The filter graph manager: keeps its filters and their connections, and its state.
    /// </summary>
    [ComVisible(false)]
    public class FilterGraph : IFilterGraph2, IMediaControl
    {
        public readonly List<Filter> Filters = new List<Filter>();
        private FilterState state = FilterState.Stopped;

        public int AddFilter(IBaseFilter pFilter, string pName)
        {
            var filter = pFilter as Filter;
            if (filter == null)
            {
                return DsResults.E_Pointer;
            }
            // The name is stored as given: a null or duplicate name is not replaced by a unique
            // one as the real graph does.
            filter.Name = pName;
            filter.Graph = this;
            Filters.Add(filter);
            return 0;
        }

        public int Connect(IPin ppinOut, IPin ppinIn)
        {
            var output = ppinOut as Pin;
            var input = ppinIn as Pin;
            if (output == null || input == null)
            {
                return DsResults.E_Pointer;
            }
            if (output.Filter.Graph != this || input.Filter.Graph != this)
            {
                return DsResults.E_NotInGraph;
            }
            if (output.Direction != PinDirection.Output || input.Direction != PinDirection.Input)
            {
                return DsResults.E_InvalidDirection;
            }
            if (output.ConnectedTo != null || input.ConnectedTo != null)
            {
                return DsResults.E_AlreadyConnected;
            }
            output.ConnectedTo = input;
            input.ConnectedTo = output;
            return 0;
        }

        /// <summary>
        /// Ends the stream of an output pin in a renderer of its own.
        /// </summary>
        public int Render(IPin ppinOut)
        {
            var output = ppinOut as Pin;
            if (output == null)
            {
                return DsResults.E_Pointer;
            }
            // Always adds a bare one-pin renderer and connects directly; the real Render builds a
            // chain of filters suited to the media type.
            var renderer = new Filter(Guid.Empty, PinDirection.Input);
            AddFilter(renderer, output.Name + " Renderer");
            return Connect(output, renderer.Pins[0]);
        }

        public int Run()
        {
            // Changes state at once and returns 0; the real graph may return S_FALSE while it is
            // still changing state.
            state = FilterState.Running;
            return 0;
        }

        public int Pause()
        {
            state = FilterState.Paused;
            return 0;
        }

        public int StopWhenReady()
        {
            state = FilterState.Stopped;
            return 0;
        }

        public int GetState(int msTimeout, out FilterState pfs)
        {
            pfs = state;
            return 0;
        }
    }

    public class MPEG2Demultiplexer : Filter, IMpeg2Demultiplexer
    {
        public MPEG2Demultiplexer()
            : base(new Guid("afb6c280-2c41-11d3-8a60-0000f81e0e4a"), PinDirection.Input)
        {
        }

        public int CreateOutputPin(AMMediaType pMediaType, string pszPinName, out IPin ppIPin)
        {
            var pin = new Pin(this, pszPinName, PinDirection.Output) { MediaType = pMediaType };
            Pins.Add(pin);
            ppIPin = pin;
            return 0;
        }
    }

    public class InfTee : Filter
    {
        public InfTee()
            : base(new Guid("f8388a40-d5bb-11d0-be5a-0080c706568e"), PinDirection.Input, PinDirection.Output)
        {
        }
    }

    /// <summary>
    /// The video mixing renderer 9: keeps the settings it is given.
    /// </summary>
    public class VideoMixingRenderer9 : Filter, IVMRFilterConfig9, IVMRMixerControl9, IVMRWindowlessControl9
    {
        public VideoMixingRenderer9()
            : base(new Guid("51b4abf3-748f-4e3b-a276-c828330e926a"), PinDirection.Input)
        {
        }

        public VMR9Mode Mode { get; private set; }

        public int NumberOfStreams { get; private set; }

        public readonly Dictionary<int, NormalizedRect> OutputRects = new Dictionary<int, NormalizedRect>();

        public DsRect VideoPosition { get; private set; }

        public VMR9AspectRatioMode AspectRatioMode { get; private set; }

        public IntPtr ClippingWindow { get; private set; }

        public int SetRenderingMode(VMR9Mode mode)
        {
            Mode = mode;
            return 0;
        }

        public int SetNumberOfStreams(int dwMaxStreams)
        {
            NumberOfStreams = dwMaxStreams;
            return 0;
        }

        public int SetOutputRect(int dwStreamID, ref NormalizedRect pRect)
        {
            OutputRects[dwStreamID] = pRect;
            return 0;
        }

        public int SetVideoPosition(DsRect lpSRCRect, DsRect lpDSTRect)
        {
            VideoPosition = lpDSTRect;
            return 0;
        }

        public int SetAspectRatioMode(VMR9AspectRatioMode mode)
        {
            AspectRatioMode = mode;
            return 0;
        }

        public int SetVideoClippingWindow(IntPtr hwnd)
        {
            ClippingWindow = hwnd;
            return 0;
        }

        public int RepaintVideo(IntPtr hwnd, IntPtr hdc)
        {
            return 0;
        }

        public int DisplayModeChanged()
        {
            return 0;
        }
    }

    public static class DsFindPin
    {
        /// <summary>
        /// The pin of the given direction at the given position among them, or null.
        /// </summary>
        public static IPin ByDirection(IBaseFilter vSource, PinDirection vDir, int iIndex)
        {
            return ((Filter)vSource).Pins.Where(pin => pin.Direction == vDir).Skip(iIndex).FirstOrDefault();
        }
    }

    /// <summary>
    /// An entry of the graph in the running object table, where a graph viewer could find it.
    /// </summary>
    public class DsROTEntry : IDisposable
    {
        public static readonly List<IFilterGraph> Entries = new List<IFilterGraph>();
        private readonly IFilterGraph graph;

        public DsROTEntry(IFilterGraph graph)
        {
            this.graph = graph;
            // Only kept in this static list; nothing goes into the system running object table as
            // DsROTEntry does.
            Entries.Add(graph);
        }

        public void Dispose()
        {
            Entries.Remove(graph);
        }
    }
}
