/*
 * Attribute that passes the WcfSilverlightFaultBehavior type to its base constructor.
 */
namespace WebConfigConsole.Web
{
    public sealed class WcfSilverlightFaultBehaviorAttribute : WcfBehaviorAttributeBase
    {
        public WcfSilverlightFaultBehaviorAttribute()
            : base(typeof(WcfSilverlightFaultBehavior))
        {
        }
    }
}
