/*
 * Publishes LogRetrieverModule unchanged under the name "LogRetriever" through the ConfigModule
 * attribute.
 */
namespace ModulePublication
{
    using CALLABEX.IS.Janus;
    using LogRetriever;

    [ConfigModule("LogRetriever")]
    public class LogRetrieverModulePublication : LogRetrieverModule
    {
        public LogRetrieverModulePublication()
            : base()
        {
        }
    }
}
