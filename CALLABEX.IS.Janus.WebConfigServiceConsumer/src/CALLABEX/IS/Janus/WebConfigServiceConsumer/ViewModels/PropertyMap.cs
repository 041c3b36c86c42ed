using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels
{
    /// <summary>
    /// Represents a map of the properties of an underlying <see cref="AuthenticatableObject"/>,
    /// allowing only those properties marked with the <see cref="ServerModulePropertyMapAttribute"/>
    /// attribute to be tracked.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The typical use of this class is to update the server with a collection of all modified property/value pairs.
    /// When preceded by a call to <see cref="ClearValues"/>, the modified properties can be collected simply by using
    /// the <see cref="GetDirtyParams"/> method.
    /// </para>
    /// </remarks>
    public class PropertyMap
    {
        #region Constructor

        /// <summary>
        /// Constructs a new instance of the <see cref="PropertyMap"/> class.
        /// </summary>
        /// <param name="viewModel">The view model whose properties are to be tracked.</param>
        public PropertyMap(AuthenticatableObject viewModel)
        {
            // A null view model fails here on GetType, before any map is built.
            this.viewModel = viewModel;
            this.viewModelType = viewModel.GetType();
            BuildPropertyMap();
        }

        #endregion

        /// <summary>
        /// Clears the value in the collection of properties.
        /// </summary>
        public void ClearValues()
        {
            // A null Value is what marks a property as unchanged, so after this call nothing
            // counts as dirty until ValueChanged runs again.
            foreach (var item in properties.Values)
            {
                item.Value = null;
            }
        }

        /// <summary>
        /// Only properties of the given module with a non-null Value are returned, keyed by server
        /// name; two mapped properties sharing one server name in a module throw on the duplicate
        /// key.
        /// </summary>
        public Dictionary<string, string> GetDirtyList(string moduleName)
        {
            return
                properties.Where(item => item.Value.Value != null && item.Value.ServerModuleName == moduleName)
                    .ToDictionary(
                        item => item.Value.ServerPropertyName,
                        item => item.Value.Value);
        }
        /// <summary>
        /// Gets the modified (i.e, 'dirty') properties' modified values, grouped by server module.
        /// </summary>
        /// <returns>A collection of the modified properties and their modified values for each server module.</returns>
        public ObservableCollection<ConfigModuleParameters> GetDirtyParams()
        {
            // Properties with no module name are skipped, so their edits are never sent.
            var moduleNames = properties.Values
                .Where(property => !string.IsNullOrEmpty(property.ServerModuleName))
                .Select(property => property.ServerModuleName)
                .Distinct();
            var moduleParameters = new ObservableCollection<ConfigModuleParameters>();
            // Every named module gets an entry, even one with no changes, whose ParamValues is
            // then empty.
            foreach (var moduleName in moduleNames)
            {
                // A changed value set to an empty string is still included, because only null
                // means unchanged.
                var moduleValues = properties.Values
                    .Where(vmp => vmp.ServerModuleName == moduleName && vmp.Value != null)
                    .ToDictionary(vmp => vmp.ServerPropertyName, vmp => vmp.Value);

                moduleParameters.Add(new ConfigModuleParameters { ModuleName = moduleName, ParamValues = moduleValues });
            }
            return moduleParameters;
        }

        public string GetModuleName(string propertyName)
        {
            // Throws KeyNotFoundException for a property that carries no map attribute.
            return properties[propertyName].ServerModuleName;
        }

        public IEnumerable<string> GetModuleNames()
        {
            return
                properties.Values
                    .Select(property => property.ServerModuleName)
                    .Distinct();
        }

        /// <summary>
        /// Gets the specified property names, in the prescribed in which they were originally defined.
        /// </summary>
        public IEnumerable<string> GetClientPropertyNames(string moduleName)
        {
            var specifiedProperties = new List<string>();
            // OrderBy is stable, so properties sharing an index, such as all those left at
            // int.MaxValue, keep the order in which reflection listed them.
            var tmpList = properties.Values
                .Where(property => !string.IsNullOrEmpty(property.ClientPropertyName) && property.ServerModuleName == moduleName)
                .OrderBy(property => property.Index)
                .Select(property => property.ClientPropertyName)
                .Distinct();

            specifiedProperties.AddRange(tmpList);

            return specifiedProperties;
        }

        /// <summary>
        /// Gets the specified property names, in the prescribed in which they were originally defined.
        /// </summary>
        /// <remarks>
        /// This collection should be used wherever the initial order of property names must be maintained.
        /// </remarks>
        public IEnumerable<string> GetServerPropertyNames(string moduleName)
        {
            var specifiedProperties = new List<string>();
            // Distinct keeps the first occurrence, so a server name mapped by several properties
            // appears once, at its lowest index.
            var tmpList = properties.Values
                .Where(property => !string.IsNullOrEmpty(property.ServerPropertyName) && property.ServerModuleName == moduleName)
                .OrderBy(property => property.Index)
                .Select(property => property.ServerPropertyName)
                .Distinct();

            specifiedProperties.AddRange(tmpList);

            return specifiedProperties;
        }

        /// <summary>
        /// Track the modified property by updating its value.
        /// </summary>
        /// <param name="propertyName">The property name whose value is to be updated.</param>
        public void ValueChanged(string propertyName)
        {
            // Changes to unmapped properties are ignored, so callers may forward every change
            // notification.
            if (properties.ContainsKey(propertyName))
            {
                var value = viewModelType.GetProperty(propertyName).GetValue(viewModel, null);
                // A null property value is stored as an empty string so that clearing a field
                // still counts as a change rather than looking unchanged.
                if (value == null)
                {
                    value = string.Empty;
                }
                // Only the last value is kept; the value before the edit is not retained.
                properties[propertyName].Value = value.ToString();
            }
        }

        /// <summary>
		/// Builds a mapping of the view model properties and their corresponding server module property safe names.
		/// </summary>
        private void BuildPropertyMap()
        {
            foreach (var viewModelProperty in viewModel.GetType().GetProperties())
            {
                // Only the first map attribute is used when several are present.
                var attr = Attribute.GetCustomAttributes(viewModelProperty).OfType<ServerModulePropertyMapAttribute>().FirstOrDefault();
                if (attr != null)
                {
                    // Keyed by property name; a duplicate name from a hidden inherited property
                    // would make Add throw here.
                    properties.Add(viewModelProperty.Name,
                                   new PropertyMapItem
                                   {
                                       ClientPropertyName = viewModelProperty.Name,
                                       ServerModuleName = attr.ModuleName,
                                       ServerPropertyName = attr.ValueName,
                                       Index = attr.Index
                                   });
                }
            }
        }


        #region Private Variables
        /// <summary>
        /// WCF property mapped by property client friendly name.
        /// </summary>
        private readonly Dictionary<string, PropertyMapItem> properties = new Dictionary<string, PropertyMapItem>();

        /// <summary>
        /// The element <see cref="ViewModels.AuthenticatableObject"/>.
        /// </summary>
        private readonly AuthenticatableObject viewModel;

        /// <summary>
        /// <para>The type of the view model.</para>
        /// <para>Note: This can be obtained from the oject itself using reflection, however is maintained seperatetly to avoid repeatedly obtaining the object.</para>
        /// </summary>
        private readonly Type viewModelType;
        #endregion
    }
}
