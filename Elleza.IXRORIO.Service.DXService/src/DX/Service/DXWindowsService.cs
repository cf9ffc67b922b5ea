using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.ServiceProcess;
using System.Threading;

using Elleza.DX.Common.Logging;
using Elleza.DX.Service.Communication;
using Elleza.DX.Service.WCF;
using Elleza.DX.Service.WCF.ServerConfiguration;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXService.Communication.DCI;
using Elleza.IXRORIO.Service.DXCommon;

namespace Elleza.DX.Service
{
    public class DXWindowsService : ServiceBase
    {
        private string m_sRESTServiceURL;
        private bool m_bHasRESTConnection;
        private Timer m_oRESTConnectionTimer;
        private IContainer components;
        private readonly int MILLISECONDS_TO_WAIT_BETWEEN_RECONNECT_ATTEMPTS = Constants.MILLISECONDS_IN_ONE_MINUTE;

        private int m_nConnectAttempts = 1;

        public DXWindowsService() { InitializeComponent(); }

        private void pingTimerElapsed(Object state)
        {
            DXLogger.Debug("Executing pingTimerElapsed...");

            Exception initialPingException = null;

            try
            {
                // No REST? Then probably a connection configurator instance.
                if (string.IsNullOrWhiteSpace(m_sRESTServiceURL))
                {
                    m_bHasRESTConnection = true;
                    return;
                }

                try
                {
                    m_bHasRESTConnection = pingREST();
                }
                catch (Exception e)
                {
                    initialPingException = e;
                    m_bHasRESTConnection = false;
                }

                if (m_bHasRESTConnection)
                {
                    SConfigManagerServer.HasRESTAccess = true;

                    DXLogger.Debug(string.Format("Connection to {0} successful on attempt {1}.", m_sRESTServiceURL, m_nConnectAttempts));

                    startSyncLogic();

                    // Reset connection attempt counter.
                    m_nConnectAttempts = 1;

                    // No need for timer anymore since we have REST access.
                    stopTimer();
                }
                else // No REST connection.
                {
                    SConfigManagerServer.HasRESTAccess = false;

                    WCFServices.StartMinimumServices();

                    DXLogger.Error($"Connection to {m_sRESTServiceURL } failed on attempt {m_nConnectAttempts}.{(initialPingException != null ? (" Error: " + initialPingException.Message) : string.Empty)}");

                    // Increment connect attempt counter.
                    m_nConnectAttempts++;
                }
            }
            catch (Exception e)
            {
                DXLogger.Error("Error attempting to start services " + e.Message + " " + e.StackTrace);

                // Starting the services failed, so the timer is no longer kept.
                stopTimer();
            }
        }

        /// <summary>
        /// Returns whether or not there's a connection to the REST service.
        /// Note: The REST service must have been started prior to DX engine, making sure of this is the responsibility of the administrator.
        ///       This method does not validate that the REST service is the one we expected, though this could be implemented.
        /// </summary>
        /// <returns>A boolean value which indicates whether or not the REST service is online.</returns>
        private bool pingREST()
        {
            bool bConnectionStatus = false;

            var sRESTServiceURL = m_sRESTServiceURL + (!m_sRESTServiceURL.EndsWith("/") ? "/" : "");
            var sPingURI = @"DX/Ping/";

            var oURI = new Uri(Path.Combine(sRESTServiceURL, sPingURI));

            var sResponseText = string.Empty;

            var oRequest = (HttpWebRequest)(WebRequest.Create(oURI.ToString()));

            oRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

            using (var oResponse = (HttpWebResponse)oRequest.GetResponse())
            using (var oSR = oResponse.GetResponseStream())
            using (var oSW = new StreamReader(oSR))
            {
                sResponseText = oSW.ReadToEnd();
            }

            bool.TryParse(sResponseText, out bConnectionStatus);

            return bConnectionStatus;
        }

        /// <summary>
        /// Starts the regular DX services.
        /// </summary>
        private void startSyncLogic()
        {
            try
            {
#if DEBUG
                Trace.WriteLine("DX Start.");
#endif
                WCFServices.StartWCFServices();
                DCIServerManager.Instance.Start();
                SCommunicationManager.AutoStartAll();
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex);

                EventLog.WriteEntry(FileUtil.AssemblyProduct, ex.ToString(), EventLogEntryType.Error);

                throw;
            }
        }

        #region Lifecycle

        private void CatchAllExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            DXLogger.Exception((Exception)args.ExceptionObject);
        }

        protected override void OnStart(string[] args)
        {
            System.IO.Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CatchAllExceptionHandler);

            m_sRESTServiceURL = UserConfiguration.Current.WCFRestServiceURL.Trim();
            m_bHasRESTConnection = false;

            startTimer();
        }

        /// <summary>
        /// Starts the pingTimer used to ensure a connection to the REST service.
        /// </summary>
        private void startTimer()
        {
            if (m_oRESTConnectionTimer == null)
            {
                m_oRESTConnectionTimer = new Timer(pingTimerElapsed, null, 0, MILLISECONDS_TO_WAIT_BETWEEN_RECONNECT_ATTEMPTS);
            }
        }

        protected override void OnStop()
        {
#if DEBUG
            Trace.WriteLine("DX Stop.");
#endif

            try
            {
                stopTimer();

                if (m_bHasRESTConnection) // We shouldn't stop DX services if we don't have a REST connection as they would not exist.
                {
                    SCommunicationManager.StopAll(true);

                    DCIServerManager.Instance.Stop();

                    WCFServices.StopWCFServices();

                    m_bHasRESTConnection = false;
                }

                AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(CatchAllExceptionHandler);
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex);

                EventLog.WriteEntry(FileUtil.AssemblyProduct, ex.Message, EventLogEntryType.Error);

                throw;
            }
        }
        /// <summary>
        /// Terminates the current pingTimer and disposes it.
        /// </summary>
        private void stopTimer()
        {
            if (m_oRESTConnectionTimer == null) { return; }

            try
            {
                m_oRESTConnectionTimer.Dispose();
                m_oRESTConnectionTimer = null;
            }
            catch (Exception e)
            {
                DXLogger.Error("An error occurred when attempting to stop or dispose the REST connection timer. Error: " + e.Message);
            }
        }

        #endregion Lifecycle

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ServiceName = "DataXchange IXRORIO";
        }
    }

    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private IContainer components;
        private ServiceProcessInstaller DataXchangeProcessInstaller;
        private ServiceInstaller DataXchangeInstaller;

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This application is configured to require elevation.
        /// This means the UAC dialog must appear when starting various parts of this application and
        /// the application must run as administrator.
        /// Because of this, installation fails as it runs using a temp GUID account that does not have administrator privileges.
        /// This starts the service once it's been installed to ensure that the service is running once it is done with
        /// the installation.
        /// </summary>
        private void DataXchangeInstaller_Committed(object sender, InstallEventArgs e)
        {
            ServiceController serviceController = new ServiceController("Elleza DataXchange IXRORIO Service");

            serviceController.Start();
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
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.DataXchangeProcessInstaller = new ServiceProcessInstaller();
            this.DataXchangeInstaller = new ServiceInstaller();

            this.DataXchangeProcessInstaller.Account = ServiceAccount.LocalSystem;
            this.DataXchangeProcessInstaller.Password = null;
            this.DataXchangeProcessInstaller.Username = null;

            this.DataXchangeInstaller.Description = "A windows service to provide DataXchange functionality. If the service is stopped, data will not be collected.";
            this.DataXchangeInstaller.DisplayName = "Elleza DataXchange IXRORIO Service";
            this.DataXchangeInstaller.ServiceName = "Elleza DataXchange IXRORIO Service";
            this.DataXchangeInstaller.StartType = ServiceStartMode.Automatic;
            this.DataXchangeInstaller.Committed += new InstallEventHandler(this.DataXchangeInstaller_Committed);

            this.Installers.AddRange(new Installer[] { this.DataXchangeProcessInstaller, this.DataXchangeInstaller });
        }
    }

    public class Tracer
    {
        private static volatile Tracer g_oInstance;
        private static readonly object OSyncLock = new object();
        private int m_nCounter;
        private TraceSource m_oTS;

        private TraceSource vplcTraceSource
        {
            get { return m_oTS ?? (m_oTS = new TraceSource("gen")); }
        }

        protected static Tracer Instance()
        {
            if (g_oInstance == null)
            {
                lock (OSyncLock)
                {
                    if (g_oInstance == null)
                    {
                        g_oInstance = new Tracer();
                    }
                }
            }

            return g_oInstance;
        }

        public static void Information(string p_sMessage)
        {
            Instance().information(p_sMessage);
        }

        public static void Warning(string p_sMessage)
        {
            Instance().warning(p_sMessage);
        }

        public static void Error(string p_sMessage)
        {
            Instance().error(p_sMessage);
        }

        public static void Critical(string p_sMessage)
        {
            Instance().critical(p_sMessage);
        }

        private void information(string p_sMessage)
        {
            increment();

            vplcTraceSource.TraceEvent(TraceEventType.Information, m_nCounter, p_sMessage);
        }

        private void warning(string p_sMessage)
        {
            increment();

            vplcTraceSource.TraceEvent(TraceEventType.Warning, m_nCounter, p_sMessage);
        }

        private void error(string p_sMessage)
        {
            increment();

            vplcTraceSource.TraceEvent(TraceEventType.Error, m_nCounter, p_sMessage);
        }

        private void critical(string p_sMessage)
        {
            increment();

            vplcTraceSource.TraceEvent(TraceEventType.Critical, m_nCounter, p_sMessage);
        }

        private void increment()
        {
            if (m_nCounter == Int32.MaxValue)
            {
                m_nCounter = 1;

                return;
            }

            m_nCounter++;
        }
    }
}
