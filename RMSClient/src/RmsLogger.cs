/*
 * Wraps a log4net logger so the container can hand it out by type.
 */
namespace RMSClient
{
    using log4net;
    
    public class RmsLogger
    {
        public ILog Log { get; set; }
    }
}
