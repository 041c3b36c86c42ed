/*
 * Event data carrying one advanced feed parameter, set at construction and only readable by
 * handlers.
 */
using System;

namespace WebModuleFeedConfig.Models
{
    public class FeedConfigParameterEventArgs : EventArgs
    {
        public FeedConfigParameterEventArgs(FeedConfigAdvancedParameter parameter)
        {
            Parameter = parameter;
        }

        public FeedConfigAdvancedParameter Parameter { get; private set; }
    }
}
