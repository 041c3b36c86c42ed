using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using WebModuleFeedConfig.Models;

namespace WebModuleFeedConfig.App_Code
{
    /// <summary>
    /// Builds a feed's settings form from the XAML the FeedConfig module makes of the feed's form definition, and binds
    /// a configuration to it: each named field shows its parameter, editable only when signed in, and the advanced
    /// parameters become an editable list.
    /// </summary>
    public class FeedFormBuilder
    {
        public UserControl FeedFormControl { get; private set; }

        public FeedConfigAdvancedParameterList AdvancedParameterList { get; private set; }

        public void BuildForm(string formXaml)
        {
            FeedFormControl = new UserControl { Content = XamlReader.Parse(formXaml) };
        }

        public void Bind(FeedConfiguration configuration, bool authenticated)
        {
            var form = (FrameworkElement)FeedFormControl.Content;
            AdvancedParameterList = new FeedConfigAdvancedParameterList();
            foreach (FeedParameter parameter in configuration.Parameters.Values)
            {
                if (parameter.IsAdvanced)
                {
                    AdvancedParameterList.Add(new FeedConfigAdvancedParameter(parameter.Name, parameter.Value));
                    continue;
                }
                var field = form.FindName(parameter.Name) as Control;
                if (field is TextBox)
                {
                    ((TextBox)field).Text = parameter.Value;
                }
                else if (field is ComboBox)
                {
                    ((ComboBox)field).SelectedValue = parameter.Value;
                }
                if (field != null)
                {
                    field.IsEnabled = authenticated;
                }
            }
            AdvancedParameterList.ClearDirtyFlags();
        }
    }
}
