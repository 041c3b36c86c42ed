/*
 * Backs the change-password dialog. It holds the old, new and confirmation passwords the user
 * types, checks them locally, and only then asks the web service consumer to change the login
 * details. The OK action validates the input, creates a consumer, subscribes to its completion
 * event and starts the asynchronous call. The completion handler then stores the new password hash
 * in the shared application user and closes the dialog with a true result. Cancel closes with
 * false without contacting the server. ErrorMessage is rebuilt on each OK press and explains why
 * input was rejected.
 */
using System;
using CALLABEX.IS.Janus.WebConfigServiceConsumer;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;

namespace CALLABEX.IS.Janus.WebConfigConsole.Views
{
	public class ChangePwdViewModel : BaseChildWindowViewModel
	{
		#region Properties

		private string confPassword;
		public string ConfPassword
		{
			get 
			{
				return this.confPassword;
			}
			set
			{
				// Only a real change raises PropertyChanged, so assigning the same text again from
				// the bound control causes no extra notification.
				if (value != this.confPassword)
				{
					this.confPassword = value;
					this.NotifyPropertyChanged("ConfPassword");
				}
			}
		}

		private string errorMessage;
		public string ErrorMessage
		{
			get 
			{
				return this.errorMessage;
			}
			set
			{
				if (value != this.errorMessage)
				{
					this.errorMessage = value;
					this.NotifyPropertyChanged("ErrorMessage");
				}
			}
		}

		private string newPassword;
		public string NewPassword
		{
			get 
			{
				return this.newPassword;
			}
			set
			{
				if (value != this.newPassword)
				{
					this.newPassword = value;
					this.NotifyPropertyChanged("NewPassword");
				}
			}
		}

		private string oldPassword;
		public string OldPassword
		{
			get 
			{
				return this.oldPassword;
			}
			set
			{
				if (value != this.oldPassword)
				{
					this.oldPassword = value;
					this.NotifyPropertyChanged("OldPassword");
				}
			}
		}

		#endregion


		#region Caliburn Actions (which are bound automatically in UI to buttons etc)

		public void DoActionCancel()
		{
			this.SetDialogResult(false);
		}
		
		public void DoActionOK()
		{
			// When validation fails, no service consumer is created, and ErrorMessage already
			// holds the reason.
			if (!this.checkInputIsValid()) return;
            
			var svr = (IWebConfigServiceConsumer)this.NewWebServiceConsumer();
			// The handler is attached before the call starts so the completion of this request is
			// caught. Each OK press subscribes a fresh consumer.
			svr.ChangeLoginDetailsCompleted += new EventHandler<ChangeLoginDetailsCompletedEventArgs>(svr_ChangeLoginDetailsCompleted);
            svr.ChangeLoginDetails(this.CurrentUserName, this.CurrentUserName.ToLower().SHA1Hash(), App_Code.AppModel.Instance.User.AuthUserPassMD5, this.CurrentUserName.ToLower().SHA1Hash(), this.NewPassword.SHA1Hash());
		}
		#endregion

        protected override JanusViewModels.RestartKind GetRequiredRestartKind()
        {
            return JanusViewModels.RestartKind.None;
        }

        protected override void PopulateFromServer()
        {
            var networkAvailable = this.IsNetworkAvailable;
        }


        void svr_ChangeLoginDetailsCompleted(object sender, ChangeLoginDetailsCompletedEventArgs e)
        {
            // Success needs no transport error, no cancellation and a true result. In any other
            // case only a failure message is shown and the dialog stays open, so the user can try
            // again.
            if (e.Error == null && !e.Cancelled && e.Result)
            {
                var appUser = App_Code.AppModel.Instance.User;
                // The user name hashes are kept and only the password hash is replaced, so the
                // next old-password check in this dialog compares against the new password.
                appUser.StoreAuthenticatedUser(appUser.AuthUserName, appUser.AuthUserNameMD5, this.NewPassword.SHA1Hash());
                System.Windows.MessageBox.Show("Your password has been changed");
                this.SetDialogResult(true);
            }
            else
                System.Windows.MessageBox.Show("Change password failed");
        }

		private bool checkInputIsValid()
		{
            // The message is cleared first so text from a previous attempt cannot make valid input
            // look invalid. The checks form an else-if chain, so at most one message is reported
            // per attempt.
            this.ErrorMessage = string.Empty;

            if (OldPassword.SHA1Hash() != App_Code.AppModel.Instance.User.AuthUserPassMD5)
                this.ErrorMessage += "Old password does not match stored password" + Environment.NewLine;
			else if (JanusUser.IsPasswordValid(this.NewPassword) == false)
                    this.ErrorMessage = "New password is not valid" + Environment.NewLine;
		    else if (this.NewPassword != this.ConfPassword)
                this.ErrorMessage += "Confirmation password does not match new password" + Environment.NewLine;

            return string.IsNullOrEmpty(this.ErrorMessage); // No error message content, input is valid
		}
    }
}
