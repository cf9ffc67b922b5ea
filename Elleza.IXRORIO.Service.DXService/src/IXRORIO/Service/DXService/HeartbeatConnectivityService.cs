/*
 * Runs a timer-driven heartbeat. OnStart starts the timer, OnStop disposes it, and each tick
 * reports the stored service id to the REST server.
 */
using System;
using System.Threading;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXService.RESTClient;

namespace Elleza.IXRORIO.Service.DXService
{
    /// <summary>
    /// Tells the REST server every minute that this DX service is connected.
    /// </summary>
    public class HeartbeatConnectivityService
    {
        private const int HEARTBEAT_PERIOD = Elleza.IXRORIO.Service.DXCommon.Constants.MILLISECONDS_IN_ONE_MINUTE;

        private readonly SettingDB m_oSettingDB = new SettingDB();
        private Timer m_oTimer;

        public void OnStart()
        {
            DXLogger.Debug("HeartbeatConnectivityService.OnStart()", "");
            // A due time of 0 sends the first heartbeat at once, then one per period.
            m_oTimer = new Timer(heartbeat, null, 0, HEARTBEAT_PERIOD);
        }

        public void OnStop()
        {
            m_oTimer?.Dispose();
            m_oTimer = null;
        }

        private void heartbeat(object p_oState)
        {
            try
            {
                // Nothing is sent until the DXServiceID setting holds an id.
                var sId = m_oSettingDB.GetSettingValue<string>("DXServiceID", null);
                if (!string.IsNullOrEmpty(sId))
                    RestClient.Current.UpdateConnectivityHeartBeat(sId);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the timer keeps firing and no exception
                // escapes on a thread-pool thread.
                DXLogger.Exception(ex);
            }
        }
    }
}
