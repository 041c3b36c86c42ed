/*
 * Lets a child-window view model report its dialog result through a delegate the view assigns;
 * with no delegate assigned, the result is dropped.
 */
using System;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels
{
    public abstract class BaseChildWindowViewModel : BasePageViewModel
    {
        public Action<Boolean> OnSetDialogResult;
        protected void SetDialogResult(Boolean bResult)
        {
            if (this.OnSetDialogResult != null)
            {
                this.OnSetDialogResult(bResult);
            }
        }
    }
}
