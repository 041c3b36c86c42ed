using System;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer
{
    /// <summary>
    /// Class attribute used to identify the service that handles the onscreens for that class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class WebModuleRegisteredServiceAttribute : Attribute
    {
        /// <summary>
        /// Holds the type passed to the constructor; no null check is made, so RegisteredType can
        /// be null.
        /// </summary>
        private Type _type;

        /// <summary>
        /// Constructor for the attribute
        /// </summary>
        /// <param name="registeredType">Type to register</param>
        public WebModuleRegisteredServiceAttribute(Type registeredType)
        {
            _type = registeredType;
        }

        /// <summary>
        /// Gets the registered type
        /// </summary>
        public Type RegisteredType
        {
            get { return _type; }
            // Private setter means the registered type is fixed once the attribute is constructed.
            private set { _type = value; }
        }
    }
}
