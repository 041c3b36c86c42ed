/*
 * Receives an MPEG-2 stream from a multicast network source in a DirectShow graph and renders it.
 * The constructors store the video and audio PID arrays and can add renderer filters by device
 * path. When a parent control is given, they also set up a VMR9 video renderer in it.
 * BuildMulticastReceiver then adds the network source and a demultiplexer with one video and one
 * audio output pin, connects them and renders both pins, so renderers added earlier are already in
 * the graph. Run, Pause and Stop forward to the inherited media controller.
 */
using DirectShowLib;
using System.Windows.Forms;
using DirectShowLib.Utils;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using LanneLor.TV.DirectShow;

namespace LanneLor.TV
{
    public class AnalogMPEG2Receiver : MPEG2StreamBase, IMPEG2ReceiverItem
    {
        #region Private Properties
        private Control _parentControl = null;
        private VMRManager _vrmManager = null;
        /// <summary>
        /// These arrays are only checked for being non-empty in BuildMulticastReceiver, and they
        /// must be non-null by then, because the demultiplexer pins use fixed stream ids rather
        /// than these values.
        /// </summary>
        private int[] _videoPIDS = null;
        private int[] _audioPIDS = null;
        /// <summary>
        /// These demultiplexer output pins are created in BuildMulticastReceiver and handed to
        /// Render there.
        /// </summary>
        private IPin _mpeg2Video = null;
        private IPin _mpeg2Audio = null;
        #endregion

        #region Constructor
        /// <summary>
        /// The two-array constructor runs first, so the PIDs are stored before any filter is added;
        /// an empty or null path skips that renderer.
        /// </summary>
        public AnalogMPEG2Receiver(Control parentControl, int[] videoPIDS, int[] audioPIDS,
            string videoFilterPath, string videoName, string audioFilterPath, string audioName)
            : this(videoPIDS, audioPIDS)
        {
            // if we should add video renderer filter, add it
            if (!string.IsNullOrEmpty(videoFilterPath))
            {
                FilterGraphTools.AddFilterByDevicePath(
                    (IGraphBuilder)_graphBuilder, videoFilterPath, videoName);
            }
            // if we should add an audio renderer filter, add it
            if (!string.IsNullOrEmpty(audioFilterPath))
            {
                FilterGraphTools.AddFilterByDevicePath(
                    (IGraphBuilder)_graphBuilder, audioFilterPath, audioName);
            }
            // if a parent control is given, configure the VMR9 video renderer in it
            if (parentControl != null)
            {
                _parentControl = parentControl;
                // The manager is given the same graph the filters above were added to, and it
                // draws into the given control.
                _vrmManager = new VMRManager(_parentControl, (IGraphBuilder)_graphBuilder);
                _vrmManager.ConfigureVMR9();
            }
        }

        /// <summary>
        /// Empty strings mean no renderer is added by path; only the VMR9 setup runs, and only when
        /// a control is given.
        /// </summary>
        public AnalogMPEG2Receiver(Control parentControl, int[] videoPIDS, int[] audioPIDS)
            : this(parentControl, videoPIDS, audioPIDS, string.Empty, string.Empty, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Stores the arrays as given, without checking them; no VMR manager is created, so Dispose
        /// has nothing to release.
        /// </summary>
        public AnalogMPEG2Receiver(int[] videoPIDS, int[] audioPIDS)
        {
            _videoPIDS = videoPIDS;
            _audioPIDS = audioPIDS;
        }
        #endregion

        #region Methods from the IMPEG2ReceiverItem Interface
        /// <summary>
        /// Does nothing when the inherited graph builder is null. If either PID array is empty, the
        /// network source is still added but its output stays unconnected.
        /// </summary>
        public void BuildMulticastReceiver(string multicastAddress, short multicastPort, string bindAddress)
        {
            if (_graphBuilder != null)
            {
                _DSNetwork = PelriVoFilters.BuildOldMulticastReceiver(_graphBuilder, multicastAddress, multicastPort, bindAddress);
                // Output pin 0 of the network source is what feeds the demultiplexer input below.
                IPin o = DsFindPin.ByDirection(_DSNetwork, PinDirection.Output, 0);
                // check if we have a video pid and a audio pid
                if (_audioPIDS.Length > 0 && _videoPIDS.Length > 0)
                {
                    // add the MPEG-2 demultiplexer to the graph
                    IBaseFilter mpeg2Demultiplexer = new MPEG2Demultiplexer() as IBaseFilter;
                    int hr = this._graphBuilder.AddFilter(mpeg2Demultiplexer, "MPEG2 Demultiplexer");
                    DsError.ThrowExceptionForHR(hr);
                    IMpeg2Demultiplexer demux = mpeg2Demultiplexer as IMpeg2Demultiplexer;

                    // These fixed ids are what get mapped, not the stored PID arrays; with
                    // _videoPIDS {0x100} the video pin still gets 0xE0.
                    int[] videoPIDS = new int[1] { 0xE0 };
                    int[] audioPIDS = new int[1] { 0xC0 };
                    _mpeg2Video = DVBHelper.MapMpeg2VideoPin(_mpeg2Video, demux, videoPIDS);
                    IMPEG2StreamIdMap mpeg2StreamIdMap = _mpeg2Video as IMPEG2StreamIdMap;
                    // The same fixed id is mapped on the pin as an elementary stream, so that
                    // stream's data leaves through this pin.
                    hr = mpeg2StreamIdMap.MapStreamId(0xE0,
                        MPEG2Program.ElementaryStream, 0, 0);
                    DsError.ThrowExceptionForHR(hr);
                    _mpeg2Audio = DVBHelper.MapMEPG2AudioPin(_mpeg2Audio, demux, audioPIDS);
                    mpeg2StreamIdMap = _mpeg2Audio as IMPEG2StreamIdMap;
                    hr = mpeg2StreamIdMap.MapStreamId(0xC0,
                        MPEG2Program.ElementaryStream, 0, 0);
                    DsError.ThrowExceptionForHR(hr);
                    // The output pins exist before the demultiplexer input is connected, and only
                    // then is each one rendered; Render builds the downstream chain and can use
                    // filters already in the graph.
                    hr = this._graphBuilder.Connect(o, DsFindPin.ByDirection(mpeg2Demultiplexer, PinDirection.Input, 0));
                    DsError.ThrowExceptionForHR(hr);
                    hr = this._graphBuilder.Render(_mpeg2Video);
                    DsError.ThrowExceptionForHR(hr);
                    hr = this._graphBuilder.Render(_mpeg2Audio);
                    DsError.ThrowExceptionForHR(hr);
                }
            }
        }
        #endregion

        #region Methods from the IMediaControllerItem Interface
        /// <summary>
        /// Only the VMR manager is released here; the graph and its filters are left as they are.
        /// </summary>
        public override void Dispose()
        {
            if (_vrmManager != null)
                _vrmManager.Dispose();
        }

        public override void Reset()
        {
            // no implementation
        }

        /// <summary>
        /// Starts the whole graph through the inherited media controller, including the multicast
        /// source and the renderers.
        /// </summary>
        public override void Run()
        {
            _mediaController.Run();
        }

        public override void Pause()
        {
            _mediaController.Pause();
        }

        public override void Stop()
        {
            _mediaController.Stop();
        }
        #endregion
    }
}
