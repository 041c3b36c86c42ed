/*
 * Holds the display names of two known retrievers as constants.
 */
namespace FeedConfigModule
{
    public class WellKnownRetrievers
    {
        public const string XportRetrieverName = "Xport Handler";
        public const string SoltadexFlexDataRetrieverName = "FlexData Syndication";
    }
}
