/*
 * Attribute that passes the WcfErrorBehavior type to its base constructor.
 */
namespace WebConfigConsole.Web
{
    public sealed class WcfErrorBehaviorAttribute : WcfBehaviorAttributeBase
    {
        public WcfErrorBehaviorAttribute()
            : base(typeof(WcfErrorBehavior))
        {
        }
    }
}
