using System.Windows;
using System.Windows.Controls;

namespace WebModuleFeedConfig.App_Code
{
    /// <summary>
    /// Copies the values of a feed's settings form into its configuration: each parameter the form has a named field
    /// for takes the field's text or selected value.
    /// </summary>
    public static class FeedFormPopulator
    {
        public static void FormToConfig(UserControl form, FeedConfiguration configuration)
        {
            var content = (FrameworkElement)form.Content;
            foreach (FeedParameter parameter in configuration.Parameters.Values)
            {
                object field = content.FindName(parameter.Name);
                if (field is TextBox)
                {
                    parameter.Value = ((TextBox)field).Text;
                }
                else if (field is ComboBox && ((ComboBox)field).SelectedValue != null)
                {
                    parameter.Value = ((ComboBox)field).SelectedValue.ToString();
                }
            }
        }
    }
}
