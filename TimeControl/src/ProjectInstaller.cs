/*
 * Installer that registers the TimeC service to run as LocalSystem. Once installation finishes, it
 * uses WMI to turn on the service's desktop-interaction option.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceProcess;
using System.Configuration.Install;
using System.Management;

namespace TimeControl
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private System.ComponentModel.IContainer components = null;
        private ServiceProcessInstaller serviceProcessInstaller1;
        private ServiceInstaller serviceInstaller1;

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs only after serviceInstaller1 has installed the service, because the WMI object
        /// below must already exist.
        /// </summary>
        private void serviceInstaller1_AfterInstall(object sender, InstallEventArgs e)
        {
            SetServiceDesktopInteract("TimeC");
        }
        private void SetServiceDesktopInteract(string serviceName)
        {
            // The WMI path is built from the name passed in, so it must match
            // serviceInstaller1.ServiceName. The Win32_Service Change method is then invoked with
            // only DesktopInteract set to true.
            ManagementObject managementObject = new ManagementObject("Win32_Service.Name='" + serviceName + "'");
            ManagementBaseObject parameters = managementObject.GetMethodParameters("Change");
            parameters["DesktopInteract"] = true;
            managementObject.InvokeMethod("Change", parameters, null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();
            // 
            // serviceProcessInstaller1
            // 
            this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            // 
            // serviceInstaller1
            // 
            this.serviceInstaller1.Description = "佳兴时间助手服务";
            this.serviceInstaller1.ServiceName = "TimeC";
            //
            this.serviceInstaller1.AfterInstall +=new InstallEventHandler(serviceInstaller1_AfterInstall);//添加相应的方法
            //
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceInstaller1,
            this.serviceProcessInstaller1});
        }


        #endregion
    }
}
