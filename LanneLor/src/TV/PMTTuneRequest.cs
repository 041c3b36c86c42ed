/*
 * Pairs a BDA tune request with a service ID in a plain mutable holder; both start empty, as null
 * and 0, until a caller sets them.
 */
using LanneLor.TV.Interfaces;


namespace LanneLor.TV
{
    public class PMTTuneRequest : IPMTTuneRequest
    {
        DirectShowLib.BDA.ITuneRequest _tuneRequest = null;
        int _serviceID = 0;

        public DirectShowLib.BDA.ITuneRequest TuneRequest
        {
            get { return _tuneRequest; }
            set { _tuneRequest = value; }
        }
           
        public int ServiceID
        {
            get { return _serviceID; }
            set { _serviceID = value; }
        }
    }
}
