/*
 * Declares callbacks for an automatic tuning scan: new channel, signal quality and strength,
 * status text, percent progress, end and list refresh. It also declares a tune request paired with
 * a service ID.
 */
using DirectShowLib.BDA;
using LanneLor.TV.DBA;

namespace LanneLor.TV.Interfaces
{
    public interface AutoTuneClass
    {
        void OnNewChannel();
        void OnSignal(int quality, int strength);
        void OnStatus(string description);
        void OnStatus2(string description);
        void OnProgress(int percentDone);
        void OnEnded();
        void UpdateList();
    }

    public interface IPMTTuneRequest
    {
        ITuneRequest TuneRequest
        {
            get;
            set;
        }

        int ServiceID
        {
            get;
            set;
        }
    }
}
