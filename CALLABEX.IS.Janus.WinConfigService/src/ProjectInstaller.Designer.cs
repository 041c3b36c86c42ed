namespace CALLABEX.IS.Janus.WinConfigService
{
    partial class ProjectInstaller
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.ServiceProcess.ServiceProcessInstaller spiServiceApp;
        private System.ServiceProcess.ServiceInstaller installerServiceApp;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.spiServiceApp = new System.ServiceProcess.ServiceProcessInstaller();
            this.installerServiceApp = new System.ServiceProcess.ServiceInstaller();
            // 
            // spiServiceApp
            // 
            this.spiServiceApp.Account = System.ServiceProcess.ServiceAccount.LocalService;
            this.spiServiceApp.Password = null;
            this.spiServiceApp.Username = null;
            // 
            // installerServiceApp
            // 
            this.installerServiceApp.Description = "Service to host the Web Configuration interface";
            this.installerServiceApp.DisplayName = "IS Web Configuration Service";
            this.installerServiceApp.ServiceName = "IS Web Configuration Service";
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.spiServiceApp,
            this.installerServiceApp});
        }

        #endregion
    }
}
