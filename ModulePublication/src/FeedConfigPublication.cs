/*
 * Publishes FeedConfig unchanged under the name "FeedConfig" through the ConfigModule attribute.
 */
using CALLABEX.IS.Janus;
using FeedConfigModule;

namespace ModulePublication
{
    [ConfigModule("FeedConfig")]
    public class FeedConfigPublication : FeedConfig
    {
        #region Constructor

        /// <summary>
        /// Adds no setup beyond the base constructor.
        /// </summary>
        public FeedConfigPublication()
            : base()
        {

        }
        #endregion
    }
}
