using GarlevelServiceHost;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceProcess;

namespace IxriNo
{
    /// <summary>
    /// Service that starts one Host per package returned by Host.GetPackages and stops them all
    /// together.
    /// </summary>
    public class IxriNo : ServiceBase
    {
        private readonly List<Host> hosts;
        private IContainer components;

        public IxriNo()
        {
            InitializeComponent();
            hosts = new List<Host>();
        }

        /// <summary>
        /// Standalone entry point that starts the same hosts as OnStart without going through the
        /// service control manager.
        /// </summary>
        public void Start(string[] args)
        {
            foreach (String package in Host.GetPackages())
            {
                Host host = new Host();
                host.Start(package, args);
                // A host is recorded only after its Start returns, so an exception leaves earlier
                // hosts running and tracked and skips the rest.
                hosts.Add(host);
            }
        }

        /// <summary>
        /// Exposes the protected OnStop so standalone mode can shut the hosts down.
        /// </summary>
        public void StopHost()
        {
            OnStop();
        }

        protected override void OnStart(string[] args)
        {
            base.OnStart(args);
            foreach (String package in Host.GetPackages())
            {
                Host host = new Host();
                host.Start(package, args);
                hosts.Add(host);
            }
        }

        protected override void OnStop()
        {
            foreach (Host host in hosts)
            {
                host.OnStop();
            }
            base.OnStop();
            // Clearing after stopping lets a later start rebuild the list without stopping the old
            // hosts a second time.
            hosts.Clear();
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
            this.ServiceName = "GarlevelServiceHost";
        }

        #endregion
    }
}
