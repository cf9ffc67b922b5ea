/*
 * Builds, starts and stops the program's WCF endpoints and its background services through one
 * shared instance. The constructor builds a minimum set of three SOAP hosts (config, composite,
 * alert), a set of two web hosts (proxy and MTConnect proxy) and the background service objects.
 * StartWCFServices runs a proxy-settings check, starts the background services in a fixed order,
 * optionally starts the DCI service, then opens the minimum hosts and then the web hosts.
 * StartMinimumServices can open the minimum set alone beforehand. Stopping closes everything and
 * builds fresh host objects for a later start, and two flags make repeated start or stop calls
 * return early.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using Elleza.DX.Service.WCF;
using Elleza.DX.Service.WCF.ServerConfiguration;
using Elleza.IXRORIO.DuplexHttp;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXCommon.WCF.ServiceContracts;
using Elleza.IXRORIO.Service.DXService;
using Elleza.IXRORIO.Service.DXService.DCIService;
using Elleza.IXRORIO.Service.DXService.DiscoveryService;
using Elleza.IXRORIO.Service.DXService.WCF;
using Elleza.IXRORIO.Service.DXService.WCF.CORS;
using Elleza.IXRORIO.Service.DXService.WCF.DxCommunicationProxies;
using Elleza.IXRORIO.Service.DXService.WCF.ServerConfiguration;
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.ServiceContracts;
using Elleza.IXRORIO.Service.DXService.License;
using Elleza.IXRORIO.Service.DXService.UploadQueueService;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXService.FileUploadService;
using Elleza.IXRORIO.Service.DXService.TimePeriod;

namespace Elleza.DX.Service
{
    public class WCFServices : IDisposable
    {
        /// <summary>
        /// Lock held only while Instance creates the single instance.
        /// </summary>
        private readonly static object SyncLock = new object();

        /// <summary>
        /// Volatile, so the unlocked null check in Instance sees a reference another thread
        /// published under the lock.
        /// </summary>
        private volatile static WCFServices g_oInstance;

        private readonly RESTBridgeService m_bgService;
        private readonly HeartbeatConnectivityService m_heartbeatConnectivityService;
        private readonly SyncService m_syncService;
        private readonly LicenseValidationService m_licenseValidationService;
        private readonly TMACBridgeService m_oTMACBridgeService;
        private readonly LogsBridgeService m_oLogsBridgeService;
        private readonly TimePeriodService m_oTimePeriodService;
        /// <summary>
        /// Not readonly: startServices creates it only when the EnableDCIDataStorage setting parses
        /// as true, and it stays null otherwise, hence the null-conditional calls.
        /// </summary>
        private DCIService m_oDCIService;
        private readonly DiscoveryService m_oDiscoveryService = new DiscoveryService();
        private readonly SettingDB m_oSettingDB;

        /// <summary>
        /// Proxy and MTConnect proxy hosts; startServices opens them, stopServices closes them and
        /// createServiceHosts replaces them.
        /// </summary>
        private readonly List<ServiceHost> m_lstServiceHosts = new List<ServiceHost>();
        /// <summary>
        /// Config, composite and alert hosts; these can be opened on their own through
        /// StartMinimumServices, before or without the full start.
        /// </summary>
        private readonly List<ServiceHost> m_lstMinimumServiceHosts = new List<ServiceHost>();

        /// <summary>
        /// These public fields are replaced by the create methods after a stop, so a reference
        /// taken earlier points at a closed host.
        /// </summary>
        public CServiceHost<AlertService> AlertHost;
        public CServiceHost<CCompositeService> CompositeHost;
        public CServiceHost<CConfigManagerService> ConfigHost;
        public WebServiceHost ProxyHost;
        public WebServiceHost MTConnectProxyHost;

        private bool m_bDisposed;
        /// <summary>
        /// Set at the end of startServices and cleared by stopServices; each returns at once when
        /// it already has the wanted value.
        /// </summary>
        private bool m_bWCFServicesStarted;
        /// <summary>
        /// True only after every minimum host opened without error; stopMinimumServiceHosts clears
        /// it only after a clean close.
        /// </summary>
        private bool m_bMinServicesStarted;

        /// <summary>
        /// Hosts are built before the service objects, and each reads
        /// UserConfiguration.Current.HTTPServerPort at build time, so a port change takes effect
        /// only when hosts are rebuilt after a stop.
        /// </summary>
        protected WCFServices()
        {
            m_bMinServicesStarted = false;

            createMinimumServiceHosts();
            createServiceHosts();

            m_bgService = new RESTBridgeService();
            m_syncService = new SyncService();
            m_heartbeatConnectivityService = new HeartbeatConnectivityService();
            m_licenseValidationService = new LicenseValidationService();
            m_oTMACBridgeService = new TMACBridgeService();
            m_oLogsBridgeService = new LogsBridgeService();
            m_oTimePeriodService = new TimePeriodService();

            m_oSettingDB = new SettingDB();
        }

        /// <summary>
        /// Double-checked locking: the first caller builds the instance under SyncLock, and later
        /// callers return it without locking.
        /// </summary>
        protected static WCFServices Instance()
        {
            if (g_oInstance == null)
            {
                lock (SyncLock)
                {
                    //double check
                    if (g_oInstance == null)
                    {
                        g_oInstance = new WCFServices();
                    }
                }
            }
            return g_oInstance;
        }

        /// <summary>
        /// Creates the shared instance on first use, so the hosts are built here if no earlier call
        /// built them.
        /// </summary>
        public static void StartWCFServices()
        {
            Instance().startServices();
        }

        public static void StopWCFServices()
        {
            Instance().stopServices();
        }

        /// <summary>
        /// Returns true at once if the minimum hosts are already open, otherwise whether this
        /// attempt opened all three.
        /// </summary>
        public static Boolean StartMinimumServices()
        {
            return Instance().startMinimumServiceHosts();
        }

        private Boolean startMinimumServiceHosts()
        {
            if (m_bMinServicesStarted) return true;

            // If the proxy-settings check throws, nothing is opened and false is returned.
            if(!applicationProxyCheck())
                return false;

            if (AlertHost == null || ConfigHost == null || CompositeHost == null)
            {
                return false;
            }

            DXLogger.Debug("Starting minimum services...");
            // The flag takes the open result, so after a partial failure it stays false and a
            // later call tries again.
            m_bMinServicesStarted = startServiceHosts(m_lstMinimumServiceHosts);
            if (m_bMinServicesStarted)
            {
                DXLogger.Debug("Minimum services started.");
            }
            return m_bMinServicesStarted;
        }

        /// <summary>
        /// A null or empty list gives false. Hosts already Opened or Opening are skipped, and any
        /// host that throws on Open makes the result false without stopping the rest of the loop.
        /// </summary>
        private Boolean startServiceHosts(List<ServiceHost> p_lstServiceHosts)
        {
            if (p_lstServiceHosts == null || p_lstServiceHosts.Count < 1) return false;

            Boolean bResult = true;
            try
            {
                foreach (ServiceHost sh in p_lstServiceHosts)
                {
                    // Null entries are skipped and do not make the result false.
                    if (sh == null) continue;
                    if (sh.State == CommunicationState.Opened || sh.State == CommunicationState.Opening) continue;
                    try
                    {
                        DXLogger.Debug(string.Format("{0} opening...", sh.GetType()));
                        sh.Open();
                    }
                    catch (Exception e)
                    {
                        // One host that cannot open, e.g. on a port in use, does not keep the others closed.
                        DXLogger.Error(string.Format("{0} could not open: {1}", sh.Description.ServiceType, e.Message));
                        bResult = false;
                    }
                }
                return bResult;
            }
            catch
            {
                // Reached only when something outside the per-host try throws, such as reading a
                // host's state; the loop ends there.
                return false;
            }
            finally
            {
                // Mono's SOAP channel listeners leave an ambient transaction on the thread that opens them: later work
                // on this pool thread would enlist its SQLite connections in it and keep the database locked.
                System.Transactions.Transaction.Current = null;
            }
        }

        /// <summary>
        /// Returns true when the minimum hosts were never started. On a clean close it clears the
        /// flag and rebuilds the three hosts; if any close fails, the flag and the old host objects
        /// stay.
        /// </summary>
        private Boolean stopMinimumServiceHosts()
        {
            if (!m_bMinServicesStarted) return true;

            DXLogger.Debug("Stopping minimum services...");

            var bResult = stopServiceHosts(m_lstMinimumServiceHosts);
            if (bResult)
            {
                DXLogger.Debug("Minimum services stopped.");
                m_bMinServicesStarted = false;
                createMinimumServiceHosts();
            }
            return bResult;
        }

        /// <summary>
        /// Builds the config, composite and alert hosts. A closed ServiceHost cannot be opened
        /// again, so they are built anew after each stop.
        /// </summary>
        private void createMinimumServiceHosts()
        {
            ConfigHost = getConfigManagerServiceHost();
            CompositeHost = getCompositeServiceHost();
            AlertHost = getAlertServiceHost();
            m_lstMinimumServiceHosts.Clear();
            m_lstMinimumServiceHosts.AddRange(new ServiceHost[] { ConfigHost, CompositeHost, AlertHost });
        }

        /// <summary>
        /// Builds the proxy and MTConnect proxy hosts, anew after each stop as above.
        /// </summary>
        private void createServiceHosts()
        {
            ProxyHost = getProxyServiceHost();
            MTConnectProxyHost = getMTConnectProxyServiceHost();
            m_lstServiceHosts.Clear();
            m_lstServiceHosts.AddRange(new ServiceHost[] { ProxyHost, MTConnectProxyHost });
        }

        /// <summary>
        /// A null or empty list gives false. Hosts already Closed or Closing are skipped, and an
        /// exception from Close is swallowed but makes the result false.
        /// </summary>
        private Boolean stopServiceHosts(List<ServiceHost> p_lstServiceHosts)
        {
            if (p_lstServiceHosts == null || p_lstServiceHosts.Count < 1) return false;

            Boolean bResult = true;
            foreach (ServiceHost sh in p_lstServiceHosts)
            {
                if (sh == null) continue;
                if (sh.State == CommunicationState.Closed || sh.State == CommunicationState.Closing) continue;
                try
                {
                    DXLogger.Debug(string.Format("{0} closing...", sh.GetType()));
                    sh.Close();
                }
                catch
                {
                    bResult = false;
                }
            }
            return bResult;
        }

        /// <summary>
        /// Both proxy hosts share HTTPServerPort and differ only in route and contract.
        /// </summary>
        private WebServiceHost getProxyServiceHost()
        {
            var oHost = getProxyServiceHostForTypes(
                typeof(IDxProxy),
                typeof(DxProxyService),
                UserConfiguration.Current.HTTPServerPort.ToString(),
                "Elleza.DX.DxProxyService");

            return oHost;
        }

        private WebServiceHost getMTConnectProxyServiceHost()
        {
            var oHost = getProxyServiceHostForTypes(
                typeof(IDxMTConnectProxy),
                typeof(DxMTConnectProxyService),
                UserConfiguration.Current.HTTPServerPort.ToString(),
                "Elleza.DX.MTConnectProxyService");

            return oHost;
        }

        private WebServiceHost getProxyServiceHostForTypes(Type p_interface, Type p_concreteClass, String p_port, String p_route)
        {
            var epAddress = new EndpointAddress("http://localhost:" + p_port + "/" + p_route);
            var endpoint = new WebHttpEndpoint(ContractDescription.GetContract(p_interface), epAddress);
            // Buffer and message limits are set to int.MaxValue (2147483647), so size is
            // effectively unbounded.
            endpoint.MaxBufferSize = int.MaxValue;
            endpoint.MaxBufferPoolSize = 2147483647;
            endpoint.HelpEnabled = true;
            endpoint.DefaultOutgoingResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json;
            endpoint.AutomaticFormatSelectionEnabled = true;
            endpoint.MaxReceivedMessageSize = 2147483647;
            endpoint.CrossDomainScriptAccessEnabled = true;
            // The CORS behaviour and MonoWebServer are attached to this endpoint only, not to the
            // host.
            endpoint.Behaviors.Add(new EnableCrossOriginResourceSharingBehavior());
            endpoint.Behaviors.Add(new MonoWebServer());
            // The host gets no base address; the endpoint added next supplies both contract and
            // address.
            var svcHost = new WebServiceHost(p_concreteClass);
            svcHost.AddServiceEndpoint(endpoint);
            return svcHost;
        }

        /// <summary>
        /// Duplex HTTP host for alerts with SOAP-header sessions. Sessions time out after 10
        /// minutes, send and receive after 25, and a poll reply waits at most 9 minutes, just under
        /// the session timeout.
        /// </summary>
        private CServiceHost<AlertService> getAlertServiceHost()
        {
            var baseAddress = "http://localhost:" + UserConfiguration.Current.HTTPServerPort + "/Elleza.DX.AlertService";
            var binding = new DuplexHttpBinding
            {
                Name = "partialTrustSession",
                Session = SessionType.EnabledForSoapHeaders,
                SessionTimeout = new TimeSpan(0, 10, 0),
                MaxUndeliveredMessages = 100,
                ReceiveTimeout = new TimeSpan(0, 25, 0),
                SendTimeout = new TimeSpan(0, 25, 0),
                MaxMessagesInBatch = 15,
                MaxPollingReplyInterval = new TimeSpan(0, 9, 0)
            };
            var alert = new CServiceHost<AlertService>(baseAddress)
            {
                EnableMetadataExchange = true
            };
            // An empty relative address puts the endpoint at the base address itself.
            alert.AddServiceEndpoint(typeof(IAlertService), binding, "");

            return alert;
        }

        /// <summary>
        /// Plain SOAP over HTTP with security off, an int.MaxValue receive limit and a 25-minute
        /// send timeout, mounted at the base address with metadata exchange on.
        /// </summary>
        private CServiceHost<CCompositeService> getCompositeServiceHost()
        {
            var baseAddress = "http://localhost:" + UserConfiguration.Current.HTTPServerPort + "/Elleza.DX.CCompositeService";
            var wsbinding3 = new System.ServiceModel.BasicHttpBinding
            {
                Name = "wsHttpBinding_IComposite",
                MaxReceivedMessageSize = int.MaxValue,
                SendTimeout = new TimeSpan(0, 25, 0)
            };
            wsbinding3.Security.Mode = BasicHttpSecurityMode.None;
            var compositeHost = new CServiceHost<CCompositeService>(baseAddress)
            {
                EnableMetadataExchange = true
            };
            compositeHost.AddServiceEndpoint(typeof(IComposite), wsbinding3, "");

            return compositeHost;
        }

        /// <summary>
        /// Same binding settings as the composite host, under its own route and contract.
        /// </summary>
        private CServiceHost<CConfigManagerService> getConfigManagerServiceHost()
        {
            var baseAddress = "http://localhost:" + UserConfiguration.Current.HTTPServerPort + "/Elleza.DX.CConfigManagerService";
            var wsbinding4 = new System.ServiceModel.BasicHttpBinding
            {
                Name = "wsHttpBinding_IConfigManager",
                MaxReceivedMessageSize = int.MaxValue,
                SendTimeout = new TimeSpan(0, 25, 0)
            };
            wsbinding4.Security.Mode = BasicHttpSecurityMode.None;
            var configHost = new CServiceHost<CConfigManagerService>(baseAddress)
            {
                EnableMetadataExchange = true
            };
            configHost.AddServiceEndpoint(typeof(IConfigManager), wsbinding4, "");

            return configHost;
        }


        /// <summary>
        /// If the proxy settings are invalid it sets the restart-service flag, otherwise it reports
        /// that the service is starting. It returns true unless one of these calls throws;
        /// startServices ignores the result, while startMinimumServiceHosts stops on false.
        /// </summary>
        private Boolean applicationProxyCheck() 
        {
            try 
            {
                CProxySettingsService proxyService = new CProxySettingsService();
                CConfigManagerService configManager = new CConfigManagerService();
                if (!proxyService.IsProxySettingValid())
                {
                    configManager.SetRestartServiceFlagStatus(true);
                }
                else 
                {
                    configManager.StartingService();
                }

                return true;
            }
            catch 
            {
                return false;
            }
        }

        /// <summary>
        /// Background services start before any host opens, and the minimum hosts open before the
        /// web hosts. When the minimum hosts were not yet open, the proxy check runs twice: here
        /// and in startMinimumServiceHosts.
        /// </summary>
        protected void startServices()
        {
            if (m_bWCFServicesStarted) return;
            applicationProxyCheck();
            AlertsPublisher.Start();
            DXLogger.Debug("Is 64 Bit OS: " + Environment.Is64BitOperatingSystem.ToString());
            m_bgService.OnStart();
            m_syncService.OnStart();
            m_heartbeatConnectivityService.OnStart();
            m_licenseValidationService.OnStart();
            m_oTMACBridgeService.OnStart();
            m_oLogsBridgeService.OnStart();
            m_oTimePeriodService.OnStart();
            // Read afresh: m_oSettingDB keeps the settings from before the sync that m_bgService.OnStart just ran.
            var bEnableDCIDataStorage = new SettingDB().GetSettingValue<String>("EnableDCIDataStorage");
            Boolean bResult;
            // TryParse accepts "true" in any letter case, so "True" enables DCI, while a missing
            // value or "yes" leaves it off.
            if (Boolean.TryParse(bEnableDCIDataStorage, out bResult) && bResult)
            {
                m_oDCIService = new DCIService();
                m_oDCIService?.OnStart();
            }
            m_oDiscoveryService?.OnStart();
            startMinimumServiceHosts();
            startServiceHosts(m_lstServiceHosts);
            // Set even when some host failed to open, so a second call does not try to open them
            // again.
            m_bWCFServicesStarted = true;
        }

        /// <summary>
        /// Stops the background services in start order, then closes the minimum hosts and the web
        /// hosts. The web hosts are rebuilt whatever the close result, whereas the minimum hosts
        /// are rebuilt only after a clean close.
        /// </summary>
        protected void stopServices()
        {
            if (!m_bWCFServicesStarted) return;

            AlertsPublisher.Stop();
            m_bgService.OnStop();
            m_syncService.OnStop();
            m_heartbeatConnectivityService.OnStop();
            m_licenseValidationService.OnStop();
            m_oTMACBridgeService.OnStop();
            m_oLogsBridgeService.OnStop();
            m_oTimePeriodService.OnStop();
            m_oDCIService?.OnStop();
            m_oDiscoveryService?.OnStop();
            stopMinimumServiceHosts();
            stopServiceHosts(m_lstServiceHosts);
            createServiceHosts();
            m_bWCFServicesStarted = false;
        }

        /// <summary>
        /// Suppresses finalization once the cleanup has run through Dispose(true).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A second call does nothing. Only the disposing path stops the services, and any
        /// exception from stopServices is swallowed so the object is still marked disposed.
        /// </summary>
        protected virtual void Dispose(Boolean p_bDisposing)
        {
            if (m_bDisposed) return;

            if (p_bDisposing)
            {
                try
                {
                    stopServices();
                }
                catch
                {
                    // ignored
                }
            }
            m_bDisposed = true;
        }
    }
}
