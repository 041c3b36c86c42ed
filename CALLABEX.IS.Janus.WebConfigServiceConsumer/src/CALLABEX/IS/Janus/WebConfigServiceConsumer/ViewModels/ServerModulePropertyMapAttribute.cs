namespace CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels
{
    using System;

    /// <summary>
    /// <para>Marks a property as corresponding to a default server module definition.</para>
    /// <para>Note that <see cref="int.MaxValue"/> is the initial value for <see cref="Index"/> if the constructor that doesn't accept the index parameter is invoked.
    /// This is defined so that specified properties are always grouped by index. For those properties that maintain an index of <see cref="int.MaxValue"/>, the initial order
    /// is maintained. For example, initially we have
    /// <code>
    ///[ServerModulePropertyMap("MOO", "XX", 10)]
    ///public string Prop1 { get; set; }
    ///
    ///[ServerModulePropertyMap("MOO", "YY")]
    ///public string Prop2 { get; set; }
    ///
    ///[ServerModulePropertyMap("MOO", "ZZ", 11)]
    ///public string Prop3 { get; set; }
    /// </code> 
    /// When iterating, the instance will retun the ordered values <c>Prop1, Prop3, Prop2</c>.
    /// </para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class ServerModulePropertyMapAttribute : Attribute
    {
        #region Constructors
        /// <summary>
        /// Constructs a new instance of the <see cref="ServerModulePropertyMapAttribute"/> class.
        /// </summary>
        public ServerModulePropertyMapAttribute(string moduleName, string valueName)
        {
            ModuleName = moduleName;
            ValueName = valueName;
            // int.MaxValue sorts unindexed properties after every explicitly indexed one; for
            // example indexes 10, int.MaxValue and 11 come out as 10, 11, int.MaxValue.
            Index = int.MaxValue;
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="ServerModulePropertyMapAttribute"/> class.
        /// </summary>
        public ServerModulePropertyMapAttribute(string moduleName, string valueName, int index)
        {
            ModuleName = moduleName;
            ValueName = valueName;
            // The index is not validated; equal or negative values are allowed and only affect
            // sort order, with ties keeping declaration order.
            Index = index;
        }
        #endregion

        #region Properties
		/// <summary>
		/// Gets the safe name of the server module.
		/// </summary>
		public string ModuleName { get; private set; }

		/// <summary>
		/// Gets the server module's property safe name.
		/// </summary>
		public string ValueName { get; private set; }

        /// <summary>
        /// Gets the definition index of the property.
        /// </summary>
        public int Index { get; private set; }
        #endregion
    }
}
