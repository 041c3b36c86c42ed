using CALLABEX.IS.Janus.WebConfigServiceConsumer.Pages;

namespace JanusViews
{
    /// <summary>
    /// The page the setup wizard runs in: the shell recognises it by its type name and hosts the wizard in HostPanel.
    /// </summary>
    public partial class WizardConfigView : BasePage
    {
        public WizardConfigView()
        {
            InitializeComponent();
        }
    }
}
