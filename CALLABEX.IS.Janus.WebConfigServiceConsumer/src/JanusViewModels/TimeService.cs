/*
 * Returns the local system time from DateTime.Now through the ITimeService interface.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using CALLABEX.IS.Janus.WebConfigServiceConsumer;

namespace JanusViewModels
{
    public class TimeService : ITimeService
    {
        public DateTime Now()
        {
            return DateTime.Now;
        }
    }
}
