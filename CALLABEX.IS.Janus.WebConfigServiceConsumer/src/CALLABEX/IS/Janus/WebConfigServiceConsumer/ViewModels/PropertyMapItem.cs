namespace CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels
{
    /// <summary>
    /// Property map item.
    /// </summary>
    public class PropertyMapItem
    {
        /// <summary>
        /// The client friendly name of the property.
        /// </summary>
        public string ClientPropertyName { get; set; }

        /// <summary>
        /// The order in which the property is specified.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// The server module name to which this field belongs.
        /// </summary>
        public string ServerModuleName { get; set; }

        /// <summary>
        /// The server safe name of the property.
        /// </summary>
        public string ServerPropertyName { get; set; }

        /// <summary>
        /// The value of the recently modified property.
        /// </summary>
        public string Value { get; set; }
    }
}
