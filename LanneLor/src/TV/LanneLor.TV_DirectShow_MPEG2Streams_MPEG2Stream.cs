/*
 * Base for objects that each own a DirectShow filter graph and leave disposal, reset, run, pause
 * and stop to abstract members. Each instance creates its graph when constructed and passes it to
 * a MediaController. BuildGraph then registers that graph in the Running Object Table when
 * RegisterInROT is set. State and Active are plain stored values that nothing in this class reads
 * or acts on.
 */
namespace LanneLor.TV
{
    using System;
    using System.Windows.Forms;

    using DirectShowLib;
    using LanneLor.DirectShow;
    using LanneLor.DirectShow.Elecard.ElUids;
    using LanneLor.DirectShow.Elecard;


	/// <summary>	
    /// Summary description for MPEG2Stream.
    /// </summary>
    public abstract class MPEG2StreamBase : IDisposable
	{

        private bool _active = false;
        private StreamingState _streamingState;

        // ------------------------------------------------------------------------------
        #region Private variables
        private bool        _registerInROT      = true;
        private bool        _analogFeed         = true;
        protected DsROTEntry      _rotEntry   = null;
        /// <summary>
        /// Each instance creates its own filter graph COM object here. The base class never
        /// releases it.
        /// </summary>
        protected IFilterGraph2   _graphBuilder = (IFilterGraph2)new FilterGraph();  
        protected IBaseFilter _DSNetwork = null;

        protected IBaseFilter _InFinitePinTree;

        protected MediaController _mediaController;
        #endregion

        // ------------------------------------------------------------------------------
        #region Constructor
        public MPEG2StreamBase()
        {
            // Field initializers run before this body, so _graphBuilder already holds the new
            // graph when it is passed in.
            _mediaController = new MediaController(_graphBuilder);
        }
        #endregion

        // ------------------------------------------------------------------------------
        #region Properties

        public bool RegisterInROT
        {
            get
            {
                return _registerInROT;
            }
            set
            {
                _registerInROT = value;
            }
        }

        public StreamingState State
        {
            get
            {
                return _streamingState;
            }
            set
            {
                _streamingState = value;
            }

        }

        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                _active = value;
            }

        }

        public IFilterGraph2 FilterGraph
        {
            get { return _graphBuilder; }
        }

        #endregion

        // ------------------------------------------------------------------------------
        #region Graph building



        /// <summary>
        /// Builds the graph.
        /// </summary>
        public void BuildGraph()
        {
            // Registration happens only if RegisterInROT is true at call time, so set it before
            // calling BuildGraph.
            if (RegisterInROT)
            {
                _rotEntry = new DsROTEntry((IFilterGraph)_graphBuilder);
                _registerInROT = (_rotEntry != null);
            }

        }

		#endregion

        #region IDisposable Members

        /// <summary>
        /// Nothing in this class releases _rotEntry or the graph, so their cleanup is left to the
        /// override.
        /// </summary>
        public abstract void Dispose();

        #endregion


        #region IMediaTransport Members

        public abstract void Reset();

        public abstract void Run();

        public abstract void Pause();

        public abstract void Stop();

        #endregion

    }
}
