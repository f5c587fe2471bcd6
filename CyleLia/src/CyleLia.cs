using System;
using System.Configuration;
using System.ServiceProcess;
using System.Threading;
using static CyleLia.LayUtilDA;

namespace CyleLia
{
    public class CyleLia : ServiceBase
    {
        private Thread workerThread;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public CyleLia()
        {
            InitializeComponent();
            // Setting a name from config lets several copies be installed side by side; otherwise
            // the fixed name from InitializeComponent is kept.
            if (ConfigurationManager.AppSettings.Get("MultipleInstance") == "true")
            {
                this.ServiceName = ConfigurationManager.AppSettings.Get("ServiceName");
            }
        }

        protected override void OnStart(string[] args)
        {
            // The numbered log entries trace how far startup got before any failure.
            LayUtilDA.LogInfo(LogType.Info, "OnStart", "1", DateTime.Now);
            // A new thread is created only if none exists or the previous one is unstarted or
            // finished, so a repeated start never runs two workers.
            if (workerThread == null || (workerThread.ThreadState & (System.Threading.ThreadState.Unstarted | System.Threading.ThreadState.Stopped)) != 0)
            {
                LayUtilDA.LogInfo(LogType.Info, "OnStart", "2", DateTime.Now);
                var objWorkerThread = new HBThread();
                LayUtilDA.LogInfo(LogType.Info, "OnStart", "3", DateTime.Now);
                // The thread is foreground by default, so it keeps the process alive until Worker
                // returns. Under mono-service the process must end once OnStop has run (Worker never
                // returns), so the thread is made a background one.
                workerThread = new Thread(objWorkerThread.Worker);
                workerThread.IsBackground = true;
                LayUtilDA.LogInfo(LogType.Info, "OnStart", "4", DateTime.Now);
                workerThread.Start();
                LayUtilDA.LogInfo(LogType.Info, "OnStart", "5", DateTime.Now);
            }
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "OnStart", "6", DateTime.Now);
        }

        /// <summary>
        /// Only logs; the worker thread is neither signalled nor joined here.
        /// </summary>
        protected override void OnStop()
        {
            if (workerThread != null)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "OnStop", "Stop", DateTime.Now);
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ServiceName = "CyleLia";
        }

        #endregion
    }
}
