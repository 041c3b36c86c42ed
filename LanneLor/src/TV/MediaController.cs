/*
 * Wraps a DirectShow filter graph and drives its run, pause and stop transitions through the
 * graph's IMediaControl interface. Each command first reads the current state through the
 * FilterState property and skips the call when the graph is already in the target state, so
 * repeating a command does nothing. Pause also skips a stopped graph. Dispose only drops the graph
 * reference; after that every command does nothing and the state reads as Stopped. RestoreState
 * lets a caller replay a FilterState captured earlier.
 */
using DirectShowLib;
using LanneLor.TV.DirectShow;

namespace LanneLor.TV
{
    public class MediaController: IMediaController
    {
        IFilterGraph _filterGraph;

        public MediaController(IFilterGraph filterGraph)
        {
            _filterGraph = filterGraph;
        }

        public void Dispose()
        {
            _filterGraph = null;
        }

        public FilterState FilterState
        {
            get
            {
                if (_filterGraph != null)
                {
                    FilterState state = FilterState.Stopped;
                    // Waits up to 500 ms for a pending transition to settle, then returns whatever
                    // state was written.
                    int hr = (_filterGraph as IMediaControl).GetState(500, out state); 
                    return state;
                }
                return FilterState.Stopped;
            }
        }

        public void Run()
        {
            // Only a graph that is already Running is skipped, so this also resumes a paused
            // graph.
            if (_filterGraph != null && FilterState != FilterState.Running)
            {
                int errorNumber = (_filterGraph as IMediaControl).Run();
                DsError.ThrowExceptionForHR(errorNumber);
            }
            
        }

        public void Pause()
        {
            // A stopped graph stays stopped here instead of being cued into Paused.
            if (_filterGraph != null && FilterState != FilterState.Paused && FilterState != FilterState.Stopped)
            {
                int errorNumber = (_filterGraph as IMediaControl).Pause();
                DsError.ThrowExceptionForHR(errorNumber);
            }
        }

        public void Stop()
        {
            if (_filterGraph != null && FilterState != FilterState.Stopped)
            {                
                IMediaControl mediaControl = _filterGraph as IMediaControl;
                // StopWhenReady lets a graph that is still pausing finish cueing data before it
                // stops.
                int errorNumber = mediaControl.StopWhenReady(); 
                DsError.ThrowExceptionForHR(errorNumber);
            }
        }

        public void RestoreState(FilterState state)
        {
            switch (state)
            {
                case FilterState.Paused:
                    Pause();
                    break;
                case FilterState.Running:
                    Run();
                    break;
                case FilterState.Stopped:
                    Stop();
                    break;
            }
        }
    }
}
