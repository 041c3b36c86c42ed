using System;
using DirectShowLib;
using DirectShowLib.BDA;
using System.Windows.Forms;
using DirectShowLib.Utils;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using LanneLor.TV.DirectShow;

namespace LanneLor.TV
{
    /// <summary>
    /// Sending side: tuner, then receiver, then InfTee, then the network sender filter, built and
    /// connected through the shared graph.
    /// </summary>
    public class DVBMPEG2Sender : MPEG2StreamBase
    {
        #region Private Properties
        // DirectShow Objects
        private IBaseFilter _networkProvider = null;
        private IBaseFilter _tunerFilter = null;
        private IBaseFilter _receiver = null;
        #endregion

        #region Methods
        /// <summary>
        /// All Build methods return silently when there is no graph, which leaves their fields
        /// null.
        /// </summary>
        public void BuildTunerFromPath(string tunerPath, string tunerName)
        {
            if (_graphBuilder != null)
            {
                // The returned filter is kept so that ConnectPins can find its pins.
                _tunerFilter = FilterGraphTools.AddFilterByDevicePath(
                    (IGraphBuilder)_graphBuilder, tunerPath, tunerName);
            }
        }

        public void BuildNetworkProvider(Guid networkProviderClsid, string networkProviderName)
        {
            if (_graphBuilder != null)
            {
                _networkProvider = FilterGraphTools.AddFilterFromClsid(
                    (IGraphBuilder)_graphBuilder, networkProviderClsid, networkProviderName);
            }
        }

        public void BuildReceiverFromPath(string receiverPath, string receiverName)
        {
            if (_graphBuilder != null)
            {
                _receiver = FilterGraphTools.AddFilterByDevicePath(
                    (IGraphBuilder)_graphBuilder, receiverPath, receiverName);
            }
        }

        public void BuildInfiniteTree()
        {
            if (_graphBuilder != null)
            {
                // The InfTee is created and added to the graph, where ConnectPins joins it.
                _InFinitePinTree = new InfTee() as IBaseFilter;
                DsError.ThrowExceptionForHR(_graphBuilder.AddFilter(_InFinitePinTree, "Infinite Pin Tee"));
            }
        }

        /// <summary>
        /// Throws a COM exception for a failing HRESULT returned by the tuner.
        /// </summary>
        public void SubmitTuneRequest(ITuneRequest tuneRequest)
        {
            int hr = 0;
            // submit to the network provider
            hr = (this._networkProvider as ITuner).put_TuneRequest(tuneRequest);
            DsError.ThrowExceptionForHR(hr);
        }

        public void BuildMulticastSender(string multicastAddress, short multicastPort, string bindAddress, short timeToLive)
        {
            _DSNetwork = PelriVoFilters.BuildMulticastSender(_graphBuilder, multicastAddress, multicastPort, bindAddress, timeToLive, false);
        }

        /// <summary>
        /// Call this only after the tuner, receiver and InfTee have been built; otherwise the pin
        /// lookups get null filters. The connections run upstream to downstream, each time from
        /// output pin 0 to input pin 0; a connection that fails throws a COM exception.
        /// </summary>
        public void ConnectPins()
        {
            IPin out0 = DsFindPin.ByDirection(_networkProvider, PinDirection.Output, 0);

            // The chain is connected only if the network provider has an output pin.
            if (out0 != null)
            {
                // get tuner in pin
                IPin in0 = DsFindPin.ByDirection(_tunerFilter, PinDirection.Input, 0);
                // connect out to in
                DsError.ThrowExceptionForHR(this._graphBuilder.Connect(out0, in0));

                // get tuner out pin
                IPin out1 = DsFindPin.ByDirection(_tunerFilter, PinDirection.Output, 0);
                // get receiver in pin, for example Mpeg2-Demultiplexer-Filter
                IPin in1 = DsFindPin.ByDirection(_receiver, PinDirection.Input, 0);
                // connect out to in
                DsError.ThrowExceptionForHR(this._graphBuilder.Connect(out1, in1));

                // The receiver's first output feeds the InfTee, so more outputs can branch from
                // the same stream.
                IPin out2 = DsFindPin.ByDirection(_receiver, PinDirection.Output, 0);
                // get InfTee in pin
                IPin in2 = DsFindPin.ByDirection(_InFinitePinTree, PinDirection.Input, 0);
                // connect out to in
                DsError.ThrowExceptionForHR(this._graphBuilder.Connect(out2, in2));

                // we are getting an out-pin from the InfTee filter
                IPin out3 = DsFindPin.ByDirection(_InFinitePinTree, PinDirection.Output, 0);
                // get the net sender in pin
                IPin in3 = DsFindPin.ByDirection(_DSNetwork, PinDirection.Input, 0);
                // connect the InfTee out-pin to the net sender in-pin 
                DsError.ThrowExceptionForHR(this._graphBuilder.Connect(out3, in3));
            }
        }
        #endregion

        #region Methods from the IMediaControllerItem Interface
        public override void Reset()
        {
            //  no implementation
        }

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

        public override void Dispose()
        {

        }
        #endregion
    }
}
