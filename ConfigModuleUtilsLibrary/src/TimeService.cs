/*
 * Supplies local time through a registered ITimeService, so callers need not read DateTime.Now
 * directly.
 */
using System;
using CALLABEX.IS.Janus;

namespace ConfigModuleUtilsLibrary
{
    public interface ITimeService
    {
        DateTime Now();
    }

    [RegisteredService(typeof(ITimeService))]
    public class TimeService : ITimeService
    {
        public DateTime Now()
        {
            return DateTime.Now;
        }
    }
}
