namespace FeedConfigModule
{
    /// <summary>
    /// The feed configuration service, as FeedConfig registers itself.
    /// </summary>
    public interface IFeedConfig
    {
    }
}
