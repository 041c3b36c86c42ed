/*
 * Registers the service with installer tools; the designer part sets its account, name and
 * description.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace CALLABEX.IS.Janus.WinConfigService
{
    [RunInstaller(true)]
    public partial class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            InitializeComponent();
        }
    }

}
