/*
 * Registers the update service with Windows at install time. InitializeComponent configures a
 * process installer that runs under LocalSystem and a service installer that starts automatically.
 * Once the install is committed, the Committed handler starts the service by name. The lifecycle
 * overrides only call the base installer.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace Elleza.IXRORIO.Service.UpdateService
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private System.ComponentModel.IContainer components;
        private ServiceProcessInstaller DataXchangeUpdateProcessInstaller;
        private ServiceInstaller DataXchangeUpdateInstaller;

        public ProjectInstaller()
        {
            this.InitializeComponent();
        }

        private void DataXchangeInstaller_Committed(object sender, InstallEventArgs e)
        {
            // This name must equal the ServiceName set in InitializeComponent, or Start fails
            // because no such service exists.
            ServiceController controller = new ServiceController("Elleza DataXchange IXRORIO Update Service");
            controller.Start();
        }

        public override void Install(IDictionary savedState)
        {
            base.Install(savedState);
        }

        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);
        }

        public override void Rollback(IDictionary savedState)
        {
            base.Rollback(savedState);
        }

        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.DataXchangeUpdateProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            this.DataXchangeUpdateInstaller = new System.ServiceProcess.ServiceInstaller();


            // 
            // DataXchangeInstaller
            // 

            this.DataXchangeUpdateProcessInstaller.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.DataXchangeUpdateProcessInstaller.Password = null;
            this.DataXchangeUpdateProcessInstaller.Username = null;

            this.DataXchangeUpdateInstaller.Description = "A windows service to update the DataXchange Service. If the service is stopped, update service will not work.";
            this.DataXchangeUpdateInstaller.DisplayName = "Elleza DataXchange IXRORIO Update Service";
            this.DataXchangeUpdateInstaller.ServiceName = "Elleza DataXchange IXRORIO Update Service";
            this.DataXchangeUpdateInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            this.DataXchangeUpdateInstaller.Committed += DataXchangeInstaller_Committed;

            
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.DataXchangeUpdateProcessInstaller,
            this.DataXchangeUpdateInstaller});
        }
    }
}
