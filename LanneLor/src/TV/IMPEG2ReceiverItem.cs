/*
 * Declares a multicast MPEG-2 receiver that builds its receiver and graph, then runs and stops.
 */
namespace LanneLor.TV
{
    public interface IMPEG2ReceiverItem
    {
        void BuildMulticastReceiver(string multicastAddress, short multicastPort, string bindAddress);
        void BuildGraph();
        void Run();
        void Stop();
    }
}
