using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;

namespace JanusViewModels
{
    /// <summary>
    /// The view model for the wizard flow screens 
    /// </summary>
    public class WizardConfigViewModel : BasePageViewModel
    {
        /// <summary>
        /// Changes made in the wizard screens never ask for a restart.
        /// </summary>
        protected override RestartKind GetRequiredRestartKind()
        {
            return RestartKind.None;
        }

    }
}
