using System;
using System.ServiceProcess;
using System.Timers;
using HmsModule;
using HealthMonitoringService.Properties;
using log4net;
using log4net.Config;

namespace HealthMonitoringService
{
	/// <summary>
	/// A class that implements a Windows service.
	/// </summary>
	public class HMService : ServiceBase
	{
		/// <summary>
		/// Private member associated with the main class var.
		/// </summary>
		protected static readonly ILog Logger =
				LogManager.GetLogger(typeof(BootStrapper));

		/// <summary>
		/// Set in OnStart; stays null when construction throws.
		/// </summary>
		BootStrapper bootStrapper;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// A constructor that initializes the service instance.
		/// </summary>
		public HMService()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Starts the service and places it in a system queue where it waits
		/// for various commands.
		/// </summary>
		/// <param name="args">Service arguments (not used by this service).</param>
		protected override void OnStart(string[] args)
		{
			// If logging enabled, set the params
			try
			{
				if (HealthMonitoringService.Properties.Settings.Default.LoggingEnabled)
				{
					// Reads the log4net settings from the application's configuration file. With
					// the setting off, log4net stays unconfigured and Logger writes nothing.
					XmlConfigurator.Configure();
				}
			}
			catch (Exception ex)
			{
				// Logging may not be configured at this point, so the error can only go to the
				// console.
				Console.WriteLine(ex.Message);
			}

			try
			{
                bootStrapper = new BootStrapper(Logger);
			}
			catch (Exception ex)
			{
			    // A failed start still leaves the service running. Null tells OnStop there is
			    // nothing to stop.
			    bootStrapper = null; 
                Logger.Error(ex.Message);
			}
		}
        
        /// <summary>
        /// Starts the service in debug mode.
		/// </summary>
		public void RunDebug()
		{
			// Specify no arguments.
			this.OnStart(null);
		}
		/// <summary>
		/// Stops the service.
		/// </summary>
		protected override void OnStop()
		{
		    if (bootStrapper != null)
		    {
		        bootStrapper.Stop();
		    }
		    base.OnStop();
		}

		/// <summary> 
		/// Clean up any resources being used.
        /// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			// 
			// HMService
			// 
			this.ServiceName = "CALLABEX IS Health Monitoring Service";
		}
	}
}
