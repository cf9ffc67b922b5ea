using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXService.RESTClient;

namespace Elleza.IXRORIO.Service.DXService
{
    /// <summary>
    /// Heartbeat of this DX service to the REST server: registers the service, syncs the tables
    /// the server flags and takes the server's restart flag.
    /// </summary>
    public class SyncService
    {
        private const string DX_SERVICE_ID = "DXServiceID";
        private const int HEARTBEAT_PERIOD = Constants.MILLISECONDS_IN_ONE_MINUTE;

        private readonly SettingDB m_oSettingDB = new SettingDB();
        private Timer m_oTimer;

        public void OnStart()
        {
            DXLogger.Debug("SyncService.OnStart()", "");
            CheckServiceID(true);
            m_oTimer = new Timer(heartbeat, null, HEARTBEAT_PERIOD, HEARTBEAT_PERIOD);
        }

        public void OnStop()
        {
            m_oTimer?.Dispose();
            m_oTimer = null;
        }

        /// <summary>
        /// Finds this service on the REST server, or registers it there, and keeps its id in the
        /// setting DXServiceID. With p_bUpdate the server's record takes this host's name, port
        /// and version. Returns the id, or null when the server gave none.
        /// </summary>
        public string CheckServiceID(bool p_bUpdate)
        {
            var sHostName = Dns.GetHostName();
            var sVersion = FileUtil.GetEntryAssemblyFileVersion();
            var oService = RestClient.Current.FindDxService(new FindDxService
            {
                DxServiceHostName = sHostName,
                InstalledVersion = sVersion,
                IpAddresses = Dns.GetHostAddresses(sHostName).Select(x => x.ToString()).ToList(),
                DxServiceIdentifier = UserConfiguration.Current.DXServiceIdentifier
            });

            if (oService == null || oService.DxServiceId < 1)
            {
                oService = RestClient.Current.CreateDxService(new DxService
                {
                    DxServiceHostName = sHostName,
                    DxServiceHostPort = UserConfiguration.Current.HTTPServerPort,
                    DxServiceIdentifier = UserConfiguration.Current.DXServiceIdentifier,
                    InstalledVersion = sVersion,
                    Framework = DotNetHelper.GetDotNetVersion()
                });
            }
            else if (p_bUpdate)
            {
                oService.DxServiceHostName = sHostName;
                oService.DxServiceHostPort = UserConfiguration.Current.HTTPServerPort;
                oService.InstalledVersion = sVersion;
                oService.Framework = DotNetHelper.GetDotNetVersion();
                RestClient.Current.UpdateDxService(oService);
            }

            if (oService == null || oService.DxServiceId < 1)
            {
                DXLogger.Error("SyncService: the REST server gave no id for this DX service.", "");
                return null;
            }

            var sId = oService.DxServiceId.ToString();
            m_oSettingDB.UpdateSetting(DX_SERVICE_ID, sId);
            return sId;
        }

        /// <summary>
        /// Reads the account's connection string again from the account service.
        /// </summary>
        public void ResetAccount()
        {
            RestClient.Current.ResetConnectionString();
        }

        /// <summary>
        /// Fetches the DX version the server names (app setting DxService.CurrentVersion, as DxUpdateService.CurrentVersion
        /// names the update service's) into Updates/DXService.zip when it differs from this one and was not fetched yet,
        /// and flags it for the update service; then updates the update service itself.
        /// </summary>
        public void CheckForUpdates()
        {
            var sLatest = RestClient.Current.GetAllSettings()?.Find(x => x.AppSettingResourceKey.Trim().Equals("DxService.CurrentVersion", StringComparison.InvariantCultureIgnoreCase))?.AppSettingValue;
            if (!string.IsNullOrEmpty(sLatest) && Version.Parse(sLatest) != Version.Parse(FileUtil.GetEntryAssemblyFileVersion())
                && sLatest != m_oSettingDB.GetSettingValue<string>(SettingDB.DxServiceLatestDownloadedVersion, null))
            {
                var sPath = Path.Combine(FileUtil.EntryAssemblyDirectory, "Updates", "DXService.zip");
                Directory.CreateDirectory(Path.GetDirectoryName(sPath));
                using (var oSource = RestClient.Current.DownloadLatestVersion())
                using (var oFile = File.Create(sPath))
                {
                    oSource.CopyTo(oFile);
                }
                m_oSettingDB.UpdateSetting(SettingDB.DxServiceLatestDownloadedVersion, sLatest);
                m_oSettingDB.UpdateSetting(SettingDB.DxServiceLatestDownloadedPath, sPath);
                m_oSettingDB.UpdateSetting(SettingDB.DxServiceLatestDownloadedAndAvailable, true);
            }
            new ProcessUpdateServiceUpdates().CheckforUpdateServiceUpdates();
        }

        private void heartbeat(object p_oState)
        {
            try
            {
                var sId = m_oSettingDB.GetSettingValue<string>(DX_SERVICE_ID, null) ?? CheckServiceID(false);
                if (sId == null)
                    return;

                RestClient.Current.UpdateHeartBeat(sId, FileUtil.GetEntryAssemblyFileVersion(), null, DotNetHelper.GetDotNetVersion());
                new SQLiteSync().SyncDBWithRESTService(true);

                if (RestClient.Current.CheckRestartDxServices(sId))
                {
                    // The update service restarts this service on this flag.
                    m_oSettingDB.UpdateSetting("DxService.DXServiceRestart", true);
                    RestClient.Current.UpdateRestartDxServicesToValue(sId, "0");
                }
                CheckForUpdates();
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex);
            }
        }
    }
}
