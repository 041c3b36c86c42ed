/*
 * Backs the login form. It holds the typed user name and password, marks each invalid field with
 * an asterisk, and sends a login request through the web service consumer. DoActionLogin validates
 * the input, subscribes to the consumer's completion event and starts the asynchronous call. The
 * handler then either stores the authenticated user in the shared application model and closes
 * with true, or clears the password and sets LoginError. Cancel closes with false.
 */
using System;
using CALLABEX.IS.Janus.WebConfigServiceConsumer;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;

namespace CALLABEX.IS.Janus.WebConfigConsole.Views
{
	public class LoginViewModel : BaseChildWindowViewModel
	{
		#region Properties

		private string loginError;
		public string LoginError
		{
			get 
			{
				return this.loginError;
			}
			// The error properties notify on every set, even when the value is unchanged, and only
			// this class or a subclass can set them.
			protected set
			{
				this.loginError = value;
				this.NotifyPropertyChanged("LoginError");
			}
		}

		private string password;
		public string Password
		{
			get 
			{
				return this.password;
			}
			set
			{
				if (value != this.password)
				{
					this.password = value;
					this.NotifyPropertyChanged("Password");
				}
			}
		}

		private string passwordError;
		public string PasswordError
		{
			get 
			{
				return this.passwordError;
			}
			protected set
			{
				this.passwordError = value;
				this.NotifyPropertyChanged("PasswordError");
			}
		}

		/// <summary>
		/// UserName raises no change notification, so setting it in code would not update the view.
		/// </summary>
		public string UserName
		{
			get; set;
		}

		private string userNameError;
		public string UserNameError
		{
			get 
			{
				return this.userNameError;
			}
			protected set
			{
				this.userNameError = value;
                this.NotifyPropertyChanged("UserNameError");
			}
		}
		#endregion


		#region Caliburn Actions (which are bound automatically in UI to buttons etc)

		public void DoActionCancel()
		{
			this.SetDialogResult(false);
		}
		
		public void DoActionLogin()
		{		
			// When validation fails, no request is sent, and the asterisks show which field to
			// fix.
			if (!this.checkInputIsValid()) return;
			var svr = (IWebConfigServiceConsumer)this.NewWebServiceConsumer();
			svr.LoginCompleted += new EventHandler<LoginCompletedEventArgs>(svr_LoginCompleted);
			svr.Login(
				this.UserName, 
				this.UserName.ToLower().SHA1Hash(), 
				this.Password.SHA1Hash()
			);
		}

		// For PasswordBox, need to explicitley set the property bound to 
		// (because no immediate binding push by default, only happens on focus loss)
		public void  SubmitIfValid()
		{
			this.DoActionLogin();
		}
		#endregion
		#region Async Handling methods

        protected override JanusViewModels.RestartKind GetRequiredRestartKind()
        {
            return JanusViewModels.RestartKind.None;
        }

        protected override void PopulateFromServer()
        {
            var networkAvailable = this.IsNetworkAvailable;
        }

        /// <summary>
        /// Both fields are always checked instead of stopping at the first failure, so both markers
        /// are refreshed on each attempt.
        /// </summary>
        private bool checkInputIsValid()
		{
			var ret = true;
			if(JanusUser.IsUserValid(this.UserName) == false)
			{
				ret = false;
				this.UserNameError = "*";
			}
			else
				this.UserNameError = String.Empty;

			if(JanusUser.IsPasswordValid(this.Password) == false)
			{
				ret = false;
				this.PasswordError = "*";
			}
			else
				this.PasswordError = String.Empty;

			return ret;
		}

        private void svr_LoginCompleted(object sender, LoginCompletedEventArgs e)
		{
			if (e.Error == null && e.Result)
			{
				var appUser = App_Code.AppModel.Instance.User;
				appUser.StoreAuthenticatedUser(this.UserName, this.UserName.SHA1Hash(), this.Password.SHA1Hash());
				this.SetDialogResult(true);
			}
			else
			{
				// An error and a false result are handled the same way: the password is cleared so
				// it must be typed again, and the user name is kept.
				this.Password = "";
				this.LoginError = "Login failed. Please check username and password";
			}
		}
		#endregion
    }
}
