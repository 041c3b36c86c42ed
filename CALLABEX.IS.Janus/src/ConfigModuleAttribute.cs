using System;

namespace CALLABEX.IS.Janus
{
    /// <summary>
    /// This is the custom attribute to designate some class as a config module.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    [Serializable]
    public sealed class ConfigModuleAttribute : Attribute
    {
        /// <summary>
        /// This attribute has one property: Name, set by the constructor.
        /// </summary>
        private string _name;
        
       /// <summary>
       /// Parameterized constructor.
       /// </summary>
       /// <param name="name"></param>
        public ConfigModuleAttribute(string name)
        {
            // The name is stored as given; null, empty or duplicate names are not rejected here,
            // so any check falls to the code that reads the attribute.
            _name = name;
        }

        /// <summary>
        /// Name of the config module.
        /// </summary>
        public string Name
        {
            get
            {
                return _name; 
            }

            set
            {
                _name = value;
            }
        }
    }
}
