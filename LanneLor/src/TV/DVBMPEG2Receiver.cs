/*
 * Receives a multicast MPEG-2 stream into a DirectShow graph and hands demultiplexing and
 * rendering to DVBHelper. The constructors store the PID arrays, can add renderer filters by
 * device path, and set up a VMR9 renderer in a parent control when one is given.
 * BuildMulticastReceiver adds the network source and passes its output pin with the first video
 * and audio PID to the helper. Run, Pause and Stop forward to the inherited media controller.
 */
using DirectShowLib;
using System.Windows.Forms;
using DirectShowLib.Utils;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using LanneLor.TV.DirectShow;

namespace LanneLor.TV
{
    public class DVBMPEG2Receiver : MPEG2StreamBase, IMPEG2ReceiverItem
    {
        #region Private Properties
        private Control _parentControl = null;
        private VMRManager _vrmManager = null;
        /// <summary>
        /// Only the first entry of each array is used, and both arrays must be non-null before
        /// BuildMulticastReceiver is called.
        /// </summary>
        private int[] _videoPIDS;
        private int[] _audioPIDS;
        #endregion

        #region Constructor
        /// <summary>
        /// The two-array constructor runs first; an empty or null path skips adding that renderer.
        /// </summary>
        public DVBMPEG2Receiver(Control parentControl, int[] videoPIDS, int[] audioPIDS,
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
                // The manager works on the same graph as the filters added above and draws into
                // the given control.
                _vrmManager = new VMRManager(_parentControl, (IGraphBuilder)_graphBuilder);
                _vrmManager.ConfigureVMR9();
            }
        }

        /// <summary>
        /// With empty paths, only the VMR9 setup can run, and only when a control is given.
        /// </summary>
        public DVBMPEG2Receiver(Control parentControl, int[] videoPIDS, int[] audioPIDS)
            : this(parentControl, videoPIDS, audioPIDS, string.Empty, string.Empty, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// No VMR manager is created here, so Dispose has nothing to release.
        /// </summary>
        public DVBMPEG2Receiver(int[] videoPIDS, int[] audioPIDS)
        {
            _videoPIDS = videoPIDS;
            _audioPIDS = audioPIDS;
        }
        #endregion

        #region Methods from the IMPEG2ReceiverItem Interface
        /// <summary>
        /// Does nothing when the graph builder is null. If either PID array is empty, the network
        /// source stays unconnected.
        /// </summary>
        public void BuildMulticastReceiver(string multicastAddress, short multicastPort, string bindAddress)
        {
            if (_graphBuilder != null)
            {
                _DSNetwork = PelriVoFilters.BuildOldMulticastReceiver(_graphBuilder, multicastAddress, multicastPort, bindAddress);
                IPin o = DsFindPin.ByDirection(_DSNetwork, PinDirection.Output, 0);
                // check if we have a video pid and a audio pid
                if (_audioPIDS.Length > 0 && _videoPIDS.Length > 0)
                {
                    // Only the first PID of each array is passed on; for videoPIDS {0x100, 0x101}
                    // the helper gets 0x100.
                    DVBHelper.RenderMPEG2Stream(o, this._graphBuilder, _videoPIDS[0], _audioPIDS[0]);
                }
            }
        }
        #endregion

        #region Methods from the IMediaControllerItem Interface
        /// <summary>
        /// Only the VMR manager is released here.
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
        /// Starts the graph through the inherited media controller.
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
