/*
 * Declares an internal SignalStatistics class whose only member is an empty constructor.
 */
using DirectShowLib;

namespace LanneLor.TV.DBA
{
    internal class SignalStatistics
	{
        public SignalStatistics()
        {
 
        }
    }
}
