/*
 * Declares a video mixing renderer handler that adds the renderer, host control, mode, aspect
 * ratio and per-stream settings to IMediaController, and must be disposed. VMRStreamProperties
 * holds one stream's pin name, ID and a rectangle.
 */
using System;
using System.Windows.Forms;

using DirectShowLib;
using DirectShowLib.BDA;

namespace LanneLor.TV
{
    /// <summary>
    /// Interface describing the VMR handler.
    /// </summary>
    public interface IVMR9Manager : IMediaController, IDisposable
    {
        IBaseFilter VideoMixingRender { get; set; }
        Control ParentControl { get; set; }
        VMR9Mode Mode { get; set; }
        VMR9AspectRatioMode AspectRatioMode { get; set; }
        VMRStreamProperties[] StreamProperties { get; set; }
        int StreamCount { get; }
    }
    
    public struct VMRStreamProperties
    {
        public string PinName;
        public int StreamID;
        public int Top;
        public int Left;
        public int Right;
        public int Bottom;
    };
}
