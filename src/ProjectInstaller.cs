using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace IxriNo
{
    /// <summary>
    /// RunInstaller(true) lets installation tools find and run this installer.
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private IContainer components;
        /// <summary>
        /// Runs under LocalSystem, so no username or password is set.
        /// </summary>
        private ServiceProcessInstaller GarlevelHiasobiHostProcessInstaller;
        /// <summary>
        /// Registers the service to start automatically at boot, under its own service and display
        /// names.
        /// </summary>
        private ServiceInstaller GarlevelHiasobiHostInstaller;

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.GarlevelHiasobiHostProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            this.GarlevelHiasobiHostInstaller = new System.ServiceProcess.ServiceInstaller();
            // 
            // GarlevelHiasobiHostProcessInstaller
            // 
            this.GarlevelHiasobiHostProcessInstaller.Account = ServiceAccount.LocalSystem;
            this.GarlevelHiasobiHostProcessInstaller.Password = null;
            this.GarlevelHiasobiHostProcessInstaller.Username = null;
            // 
            // GarlevelHiasobiHostInstaller
            // 
            this.GarlevelHiasobiHostInstaller.Description = "Automatic service bootstrap and update";
            this.GarlevelHiasobiHostInstaller.DisplayName = "Auto Service Host";
            this.GarlevelHiasobiHostInstaller.ServiceName = "Auto Service Host";
            this.GarlevelHiasobiHostInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
                this.GarlevelHiasobiHostProcessInstaller,
                this.GarlevelHiasobiHostInstaller});

        }

        #endregion
    }
}
