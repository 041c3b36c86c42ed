using System; 


namespace CALLABEX.IS.Janus
{
    /// <summary>
    /// This is the custom attribute to designate a class's service interface.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    [Serializable]
    public sealed class RegisteredServiceAttribute : Attribute
    {
        /// <summary>
        /// Type will be set in the attribute data.
        /// </summary>
        private Type _type;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public RegisteredServiceAttribute()
        {
            // Null here means no service type was given; code reading Type has to handle that
            // case.
            _type = null;
        }

        /// <summary>
        /// Parameterized constructor.
        /// </summary>
        /// <param name="type"></param>
        public RegisteredServiceAttribute(Type type)
        {
            // Any Type, or null, is kept unchecked; nothing here verifies the marked class
            // implements it.
            _type = type;
        }

        /// <summary>
        /// Type, with default value set to null for each
        /// attribute instance.
        /// </summary>
        public Type Type
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
            }
        }
    }
}
