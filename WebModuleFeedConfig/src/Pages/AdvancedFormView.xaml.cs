/*
 * Builds an editable grid of a feed configuration's advanced parameters and lets the user remove
 * rows or add new parameters. BindFeedConfig stores the configuration and passes each advanced
 * parameter to displayParam. displayParam appends one grid row per parameter with four cells:
 * name, editor, default value and a remove link. The remove handler deletes the row's controls,
 * closes the gap in the grid and drops the parameter from the configuration's Parameters
 * dictionary. The add form checks its inputs, adds the new parameter to that dictionary and shows
 * it through displayParam, so BindFeedConfig must run before the remove or save handlers.
 */
namespace WebModuleFeedConfig.Pages
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;

  using WebModuleFeedConfig.App_Code;

  public partial class AdvancedFormView : UserControl
  {
    /// <summary>
    /// Set by BindFeedConfig; the remove and save handlers change its Parameters dictionary in
    /// place.
    /// </summary>
    private FeedConfiguration _config;

    public AdvancedFormView()
    {
      this.InitializeComponent();
    }
    /// <summary>
    /// Parameters is enumerated as key/value pairs, and only entries whose value has IsAdvanced set
    /// get a row.
    /// </summary>
    public void BindFeedConfig(FeedConfiguration config)
    {
      _config = config;
      foreach (var parameter in config.Parameters)
      {
        if (parameter.Value.IsAdvanced)
        {
          displayParam(parameter.Value);
        }
      }
    }
    /// <summary>
    /// Each call adds a new last row, so every cell uses RowDefinitions.Count - 1 as its row index;
    /// columns 0 to 3 hold the name, editor, default value and remove link.
    /// </summary>
    private void displayParam(FeedParameter param)
    {
      gridAdvanced.RowDefinitions.Add(new RowDefinition());
      var lblFieldName = new TextBlock
      {
        Text = param.Name,
        VerticalAlignment = VerticalAlignment.Center
      };
      Grid.SetRow(lblFieldName, gridAdvanced.RowDefinitions.Count - 1);
      Grid.SetColumn(lblFieldName, 0);
      this.gridAdvanced.Children.Add(lblFieldName);

      //need to create dynamically
      // control #1
      if (param.Options.Count > 0)
      {
        var cmbParamSelect = new ComboBox
        {
          Name = param.Name + "Adv",
          Margin = new Thickness(4, 4, 4, 4),
        };
        foreach (KeyValuePair<string, string> option in param.Options)
        {
          var newItem = new ComboBoxItem
          {
            Content = option.Value,
            Tag = option.Key
          };
          cmbParamSelect.Items.Add(newItem);
          if (option.Key == param.Value)
          {
            cmbParamSelect.SelectedItem = newItem;
          }
        }
        Grid.SetRow(cmbParamSelect, gridAdvanced.RowDefinitions.Count - 1);
        Grid.SetColumn(cmbParamSelect, 1);
        this.gridAdvanced.Children.Add(cmbParamSelect);
      }
      else
      {
        // With no options the value is edited as free text.
        var txtParamValue = new System.Windows.Controls.TextBox
        {
          Name = param.Name + "Adv",
          Text = param.Value,
          Margin = new Thickness(4, 4, 4, 4),
        };
        Grid.SetRow(txtParamValue, gridAdvanced.RowDefinitions.Count - 1);
        Grid.SetColumn(txtParamValue, 1);
        this.gridAdvanced.Children.Add(txtParamValue);
      }
      // control # 2
      {
        var txtDefault = new System.Windows.Controls.TextBlock
        {
          Text = param.DefaultValue,
          Margin = new Thickness(4, 4, 4, 4)
        };
        Grid.SetRow(txtDefault, gridAdvanced.RowDefinitions.Count - 1);
        Grid.SetColumn(txtDefault, 2);
        this.gridAdvanced.Children.Add(txtDefault);

        {
          // Tag carries the FeedParameter itself, so the click handler knows which dictionary
          // entry to delete.
          var lnkRemove = new HyperlinkButton
          {
            Content = "remove",
            Tag = param,
            Margin = new Thickness(4, 4, 4, 4)
          };
          lnkRemove.Click += new RoutedEventHandler(lnkRemove_Click);
          Grid.SetRow(lnkRemove, gridAdvanced.RowDefinitions.Count - 1);
          Grid.SetColumn(lnkRemove, 3);
          this.gridAdvanced.Children.Add(lnkRemove);
        }
      }
    }
    private void lnkRemove_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      // Senders that are not hyperlinks, or have no FeedParameter in Tag, are ignored.
      var hlink = sender as HyperlinkButton;
      if (hlink == null)
      {
        return;
      }
      var param = hlink.Tag as FeedParameter;
      if (param == null)
      {
        return;
      }

      // Controls in the clicked row are first copied into a list, because removing them while
      // enumerating Children would change the collection being iterated.
      var nRow = Grid.GetRow(hlink);
      var rowItems = this.gridAdvanced.Children.Cast<UIElement>().Where(pControl => nRow == (int)pControl.GetValue(Grid.RowProperty)).ToList();
      for (int i = 0; i < rowItems.Count; i++)
      {
        this.gridAdvanced.Children.Remove(rowItems[i]);
      }
      // Removing the definition shifts the later rows up; with rows 0 to 3, removing row 1 moves
      // controls at rows 2 and 3 to rows 1 and 2 so they match the remaining definitions.
      this.gridAdvanced.RowDefinitions.RemoveAt(nRow);
      foreach (UIElement pControl in this.gridAdvanced.Children)
      {
        var row = (int)pControl.GetValue(Grid.RowProperty);
        if (row > nRow)
        {
          pControl.SetValue(Grid.RowProperty, row - 1);
        }
      }

      // The dictionary is keyed by parameter name.
      _config.Parameters.Remove(param.Name);
    }
    private void cmdAddParam_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      // Swaps the add button panel for the entry form.
      this.gridAddParam.Visibility = System.Windows.Visibility.Visible;
      this.pnlAddParam.Visibility = System.Windows.Visibility.Collapsed;
    }
    private void cmdCancelNewParam_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      closeAddParam();
    }
    private void closeAddParam()
    {
      // Clearing the inputs means the form opens empty next time.
      this.txtNewName.Text = string.Empty;
      this.txtNewValue.Text = string.Empty;
      this.gridAddParam.Visibility = System.Windows.Visibility.Collapsed;
      this.pnlAddParam.Visibility = System.Windows.Visibility.Visible;
    }
    private void cmdSaveNewParam_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      // The trimmed text is written back to the box, so the stored name has no surrounding spaces.
      this.txtNewName.Text = this.txtNewName.Text.Trim();
      if (this.txtNewName.Text.Length <= 0)
      {
        MessageBox.Show("Please specify a Name");
        return;
      }
      this.txtNewValue.Text = this.txtNewValue.Text.Trim();
      if (this.txtNewValue.Text.Trim().Length <= 0)
      {
        MessageBox.Show("Please specify a Value");
        return;
      }

      // A name already used as a key is rejected, and the form stays open for correction.
      if (_config.Parameters.ContainsKey(this.txtNewName.Text))
      {
        MessageBox.Show("Parameter '" + this.txtNewName.Text + "' is already defined. Please specify a unique name.");
        return;
      }
      // A new parameter has an empty default, so its column 2 cell is blank.
      var param = new FeedParameter {
        Name = this.txtNewName.Text,
        Value = this.txtNewValue.Text,
        DefaultValue = string.Empty
      };
      _config.Parameters.Add(param.Name, param);
      displayParam(param);
      closeAddParam();
    }
    private void cmdShowHide_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      // The button label follows the panel's new state.
      toggleVisibility(this.pnlAdvancedSettings);
      if (this.pnlAdvancedSettings.Visibility == Visibility.Visible)
      {
        cmdShowHide.Content = "Hide";
      }
      else
      {
        cmdShowHide.Content = "Advanced Properties";
      }
    }
    private void toggleVisibility(UIElement c)
    {
      // Any state other than Visible switches to Visible.
      if (c.Visibility == System.Windows.Visibility.Visible)
      {
        c.Visibility = System.Windows.Visibility.Collapsed;
      }
      else
      {
        c.Visibility = System.Windows.Visibility.Visible;
      }
    }

  }
}
