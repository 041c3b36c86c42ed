using CALLABEX.IS.Janus.WebConfigServiceConsumer.Pages;

namespace JanusViews
{
    /// <summary>
    /// The page shown after the player's network has been switched to DHCP, when its address is no longer known here.
    /// </summary>
    public partial class ReconnectView : BasePage
    {
        public ReconnectView()
        {
            InitializeComponent();
        }
    }
}
