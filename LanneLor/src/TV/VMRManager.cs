/*
 * Hosts a VMR-9 video renderer inside a Windows Forms control and keeps it in step with that
 * control. The constructor adds a new renderer filter to the given graph and gives every stream a
 * full-frame output rectangle. Callers may then adjust Mode, AspectRatioMode and StreamProperties
 * before calling ConfigureVMR9. That method applies these settings to the renderer, binds its
 * clipping window to the control and hooks the paint, resize, move and display-change events.
 * Dispose unhooks those events. Run, pause and stop come from the MediaController base, which is
 * given the same graph.
 */
using System;
using System.Windows.Forms;
using DirectShowLib;
using Microsoft.Win32;

namespace LanneLor.TV
{
   /// <summary>
   /// helper class VMR9Window
   /// which can render a video stream to a window
   /// its just a helper version of defineding your own render to be used with a .NET window
   /// </summary>
   public sealed class VMRManager : MediaController, IVMR9Manager, IDisposable
   {
      #region Fields

       IntPtr _parentHandle = IntPtr.Zero;
      //our DirectShow GraphBuilder object
      IGraphBuilder _filterGraph = null;

      VMR9Mode _mode = VMR9Mode.Windowless;
      VMR9AspectRatioMode _aspectRatioMode = VMR9AspectRatioMode.LetterBox;

      int _streamCount = 1;
      /// <summary>
      /// Created along with the instance, before the constructor body adds it to the graph under
      /// the name VMR-9 Mixing Render.
      /// </summary>
      IBaseFilter _videoMixingRender = new VideoMixingRenderer9() as IBaseFilter;
      /// <summary>
      /// Holds one entry per stream, indexed by position; BuildScreenRegions sends each entry's
      /// rectangle to the mixer under its StreamID.
      /// </summary>
      VMRStreamProperties[] _streamPropreties = null;

      Control _parentControl = null;
      #endregion
 
      #region Costructors/Destructor

        public VMRManager(IntPtr parentControlHandle, IGraphBuilder graphBuilder, int streamCount) : base(graphBuilder)
      {
          _streamCount = streamCount;

          _parentHandle = parentControlHandle;
         // Control.FromHandle returns null when the handle does not belong to a Windows Forms
         // control in this process, and ConfigureVMR9 and the event hooks dereference
         // _parentControl.
         _parentControl = Control.FromHandle(parentControlHandle);
         _filterGraph = graphBuilder;
         // streamCount sizes the property array, so it must not be negative; with zero, no regions
         // are set.
         _streamPropreties = new VMRStreamProperties[streamCount];

         graphBuilder.AddFilter(_videoMixingRender, "VMR-9 Mixing Render");

         // Runs last, once the array exists, so every stream starts out covering the whole output
         // area.
         InitializeScreenRect();
      }

      public VMRManager(IntPtr parentControlHandle, IGraphBuilder graphBuilder)
         : this(parentControlHandle, graphBuilder, 1)
      { }

      public VMRManager(Control parentControl, IGraphBuilder graphBuilder)
         : this(parentControl.Handle, graphBuilder, 1)
      { }

      public VMRManager(Control parentControl, IGraphBuilder graphBuilder, int streamCount)
          : this(parentControl.Handle, graphBuilder, streamCount)
      { }

      #endregion
     
      #region Properties

      public VMR9Mode Mode
      {
         get { return _mode; }
         set { _mode = value; }
      }

      public VMR9AspectRatioMode AspectRatioMode
      {
         get { return _aspectRatioMode; }
         set { _aspectRatioMode = value; }
      }

      public int StreamCount
      {
         get { return _streamCount; }
      }

      public IBaseFilter VideoMixingRender
      {
         get { return _videoMixingRender; }
         set { _videoMixingRender = value; }
      }

      public Control ParentControl
      {
         get { return _parentControl; }
         set { _parentControl = value; }
      }

      public VMRStreamProperties[] StreamProperties
      {
         get { return _streamPropreties; }
         set { _streamPropreties = value; }
      }

      #endregion
      #region Methods

      void BuildScreenRegions()
      {
         IVMRMixerControl9 mixer = _videoMixingRender as IVMRMixerControl9;
         // The mixer interface appears only after SetNumberOfStreams has loaded the mixer, which
         // ConfigureVMR9 does before calling this; if the cast yields null, no regions are set.
         if (mixer != null)
         {
             for (int i = 0; i < _streamPropreties.Length; i++)
             {
                 // Coordinates are in the renderer's 0-to-1 output space; for example, Left 0, Top
                 // 0, Right 0.5, Bottom 1 places the stream in the left half.
                 NormalizedRect normRect = new NormalizedRect(
                        _streamPropreties[i].Left, _streamPropreties[i].Top,
                        _streamPropreties[i].Right, _streamPropreties[i].Bottom);

                 int hr = mixer.SetOutputRect(_streamPropreties[i].StreamID, ref normRect);
                 DsError.ThrowExceptionForHR(hr);

             }
         }

      }

       /// <summary>
      /// Initiailize all public parameters
      /// </summary>
      void InitializeScreenRect()
      {

          // Each stream gets the full 0-to-1 square and a StreamID equal to its index, which
          // callers can change through StreamProperties before ConfigureVMR9.
          for (int i = 0; i < _streamPropreties.Length; i++)
          {
              _streamPropreties[i].StreamID = i;
              _streamPropreties[i].Top = 0;
              _streamPropreties[i].Left = 0;
              _streamPropreties[i].Right = 1;
              _streamPropreties[i].Bottom = 1;
          }
     }

      /// <summary>
      /// Add all event handler methods here.
      /// </summary>
      void AddHandlers()
      {
         _parentControl.Paint += new PaintEventHandler(PaintHandler);
         _parentControl.Resize += new EventHandler(ResizeMoveHandler);
         _parentControl.Move += new EventHandler(ResizeMoveHandler);
         // SystemEvents is static, so this subscription keeps the manager reachable until
         // RemoveHandlers runs.
         SystemEvents.DisplaySettingsChanged += new EventHandler(DisplayChangedHandler);
      }

      /// <summary>
      /// Remove all event handler methods here.
      /// </summary>
      void RemoveHandlers()
      {
          // Newly created delegates still unsubscribe, because delegates compare equal when their
          // target and method match.
          _parentControl.Paint -= new PaintEventHandler(PaintHandler);
         _parentControl.Resize -= new EventHandler(ResizeMoveHandler);
         _parentControl.Move -= new EventHandler(ResizeMoveHandler);
         SystemEvents.DisplaySettingsChanged -= new EventHandler(DisplayChangedHandler);
      }

      /// <summary>
      /// The main Repaint method
      /// </summary>
      void PaintHandler(Object sender, PaintEventArgs e)
      {
         if (_videoMixingRender != null)
         {
            // RepaintVideo draws the current frame into this device context, which must be handed
            // back with ReleaseHdc afterwards.
            IntPtr hdc = e.Graphics.GetHdc();
            int hr = (_videoMixingRender as IVMRWindowlessControl9).RepaintVideo(_parentControl.Handle, hdc);
            DsError.ThrowExceptionForHR(hr);
            e.Graphics.ReleaseHdc(hdc);
         }
      }

      /// <summary>
      /// Resize or Move the subwindow
      /// </summary>
      void ResizeMoveHandler(Object sender, EventArgs e)
      {
          if (_videoMixingRender != null)
          {
              // The destination follows the control's client area, so the video fills the control
              // again after every resize or move.
              int hr = (_videoMixingRender as IVMRWindowlessControl9).SetVideoPosition(null, DsRect.FromRectangle(_parentControl.ClientRectangle));
              DsError.ThrowExceptionForHR(hr);
          }
      }

      /// <summary>
      /// Notifies to the video mixing render that the display mode has changed
      /// </summary>
      void DisplayChangedHandler(Object sender, EventArgs e)
      {
          if (_videoMixingRender != null)
          {
              // Lets the renderer react to resolution or colour-depth changes reported by
              // SystemEvents.
              int hr = (_videoMixingRender as IVMRWindowlessControl9).DisplayModeChanged();
              DsError.ThrowExceptionForHR(hr);
          }
      }

      #endregion

       #region Methods
       public void Dispose()
       {
           // Undoes AddHandlers, so neither the control nor SystemEvents keeps calling into this
           // instance.
           RemoveHandlers();

       }
       /// <summary>
       /// Setup the VMR9 parameters, creates a VMR9 window and associate to it the *.NET* Control passed in constructor. Also it adds a handler to windows callback messages
       /// </summary>
       public void ConfigureVMR9()
       {
           int hr = 0;
           // Configure VMR-9
           IVMRFilterConfig9 filterConfig = _videoMixingRender as IVMRFilterConfig9;

           // VMR-9 accepts a rendering mode only before its input pins connect, so this must run
           // before the graph is rendered.
           hr = filterConfig.SetRenderingMode(_mode);
           DsError.ThrowExceptionForHR(hr);

           // Setting the stream count loads the mixer, which BuildScreenRegions needs next.
           hr = filterConfig.SetNumberOfStreams(StreamCount);
           DsError.ThrowExceptionForHR(hr);
           
           BuildScreenRegions();

           IVMRWindowlessControl9 windowlessCtrl = _videoMixingRender as IVMRWindowlessControl9;
           hr = windowlessCtrl.SetVideoClippingWindow(_parentControl.Handle);
           DsError.ThrowExceptionForHR(hr);

           hr = windowlessCtrl.SetAspectRatioMode(AspectRatioMode);
           DsError.ThrowExceptionForHR(hr);

           // Sizes the video to the control right away instead of waiting for the first resize or
           // move event.
           ResizeMoveHandler(null, null);

           // Hooks are added last, so no handler fires before the clipping window and aspect ratio
           // are set.
           AddHandlers();
       }

       #endregion

   }
}
