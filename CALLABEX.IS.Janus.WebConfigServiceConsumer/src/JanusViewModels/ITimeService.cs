/*
 * Declares one method, Now, which returns a DateTime value.
 */
using System;

namespace JanusViewModels
{
    public interface ITimeService
    {
        DateTime Now();
    }
}
