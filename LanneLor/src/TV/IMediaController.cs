/*
 * Declares playback control: reading the filter state, restoring a given state, and run, pause and
 * stop.
 */
using DirectShowLib;
using DirectShowLib.BDA;

namespace LanneLor.TV
{
    public interface IMediaController
    {
        FilterState FilterState { get; }

        void RestoreState(FilterState state);

        void Run();
        void Pause();
        void Stop();
    }
}
