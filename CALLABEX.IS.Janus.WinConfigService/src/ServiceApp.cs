/*
 * Windows service that owns the WCF host for WinConfig. DoStart runs from OnStart, or directly
 * from Program under a debugger, and opens a new ServiceHost. OnStop closes that host.
 */
using ConfigModuleUtilsLibrary.Config;
using ConfigModuleUtilsLibrary.Logging;
using System.ServiceModel;
using System.ServiceProcess;

namespace CALLABEX.IS.Janus.WinConfigService
{
    public partial class ServiceApp : ServiceBase
    {

        /// <summary>
        /// Null while stopped; DoStart replaces it and OnStop closes and clears it.
        /// </summary>
        internal static ServiceHost winConfig = null;

        public ServiceApp()
        {
            InitializeComponent();
        }

        public void DoStart()
        {
            if (WebConfig.UseRebootLogging)
                ServerLog.Log("Reboot", "6 of 6 - Application Start", "ServiceApp");
            // Closing an existing host first lets DoStart run again without leaving the previous
            // listeners open.
            if (winConfig != null)
                winConfig.Close();
            // Create a ServiceHost for the WinConfig type.
            winConfig = new ServiceHost(typeof(WinConfig));

            // Open the ServiceHostBase to create listeners and start listening for messages.
            winConfig.Open();
        }

        protected override void OnStart(string[] args)
        {
            DoStart();
        }

        protected override void OnStop()
        {
            if (winConfig != null)
            {
                winConfig.Close();

                winConfig = null;
            }
        }
    }
}
