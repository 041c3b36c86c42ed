namespace WebConfigConsole.Web
{
    using System;

    /// <summary>
    /// The base of the service behaviour attributes: each names the type of the behaviour it stands for.
    /// </summary>
    public abstract class WcfBehaviorAttributeBase : Attribute
    {
        private readonly Type behaviorType;

        protected WcfBehaviorAttributeBase(Type typeBehavior)
        {
            this.behaviorType = typeBehavior;
        }
    }
}
