using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace HealthMonitoringService
{
	/// <summary>
	/// This class is the installer for the service.
	/// </summary>
	[RunInstaller(true)]
	public class ProjectInstaller : System.Configuration.Install.Installer
	{
		private IContainer components = null;
		private ServiceProcessInstaller spiServiceApp;
		private ServiceInstaller installerServiceApp;

		/// <summary>
		/// A constructor that initializes the project components and
		/// sets up the installed service.
		/// </summary>
		public ProjectInstaller()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The service runs under the built-in LocalService account, so no user name or password is
		/// given. Both installers are added so process and service are registered together.
		/// </summary>
		private void InitializeComponent()
		{
			spiServiceApp = new ServiceProcessInstaller();
			installerServiceApp = new ServiceInstaller();

			//
			// Configuration settings for the service.  There are a bunch of other settings
			// For the service such as AutoLog and CanStop, which can be set in the views
			// for service or in design view for this project's installer
			//

			//
			// Account settings
			//
			spiServiceApp.Account = ServiceAccount.LocalService;
			spiServiceApp.Password = null;
			spiServiceApp.Username = null;
			
			//
			// Service Start Settings - to be placed inside of the Installers
			// collection provided by the base Installer class.
			//
            installerServiceApp.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
			installerServiceApp.Description = "Health Monitoring Service connecting to RMS";
			installerServiceApp.DisplayName = "IS Health Monitoring Service";
			installerServiceApp.ServiceName = "IS Health Monitoring Service";
			Installers.AddRange(new Installer[] {spiServiceApp , installerServiceApp});
		}
	}
}
