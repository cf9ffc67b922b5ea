/*
 * Runs a license check on a timer. Each tick reads the tenant's equipment and an encrypted counter
 * stored under the "LicenseUpdate" setting. While no equipment is returned, the counter rises by
 * one per tick, and the Windows service is stopped once it reaches 72. When equipment is present,
 * the counter is reset and any local equipment whose license level differs from the tenant's is
 * restarted. OnStart creates the timer that OnStop and Dispose later release.
 */
using Elleza.DX.Common.Logging;
using Elleza.DX.Service.Communication;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXService.RESTClient;
using Elleza.IXRORIO.Security;
using AppSetting = Elleza.IXRORIO.Service.DXDB.Entities.AppSetting;
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using ServiceController = ServiceControlManager.ServiceController;
using System.Threading;

namespace Elleza.IXRORIO.Service.DXService.License
{
    public class LicenseValidationService : IDisposable
    {
        #region Members

        /// <summary>
        /// Keeps the callback delegate alongside the timer that invokes WorkerFunction.
        /// </summary>
        private TimerCallback m_timerCallBack;
        private Timer m_timerThread;
        /// <summary>
        /// Set once by Dispose(bool) so later Dispose calls do nothing.
        /// </summary>
        private bool m_bDisposed;

        #endregion


        /// <summary>
        /// Start Service
        /// </summary>
        public void OnStart()
        {
            try
            {
                // 3,600,000 ms is one hour, so the timer fires immediately (due time 0) and then
                // hourly.
                long microSec = 3600000;
                //create tiemr callback — tell it what function to use when the timer calls back
                m_timerCallBack = new TimerCallback(WorkerFunction);

                //Create timer
                m_timerThread = new Timer(m_timerCallBack, null, 0, microSec);
            }
            catch (Exception _e)
            {
                // Startup failures are only logged, so the service carries on without scheduled
                // checks.
                DXLogger.Exception(_e);
            }
        }



        #region Worker method

        private void WorkerFunction(object State)
        {
            // Every exception in a tick is logged here, so one failed check does not affect later
            // ticks.
            try
            {
                SQLiteSync sync = new SQLiteSync();
                List<Elleza.IXRORIO.Core.DataContracts.Tenants.Equipment> eqm = sync.GetAllEquipmentsFromTenantDB();

                SettingDB settingDb = new SettingDB();
                AppSetting shutdownStatus = settingDb.GetSettingByKey("LicenseUpdate");

                if (eqm == null || eqm.Count == 0)
                {
                    // An empty value means this is the first tick without equipment, so the
                    // counter starts at 1.
                    if (String.IsNullOrEmpty(shutdownStatus.appSettingValue))
                    {
                        shutdownStatus.appSettingValue = SecurityHelper.Encrypt("1");
                    }
                    else
                    {
                        int update = int.Parse(SecurityHelper.Decrypt(shutdownStatus.appSettingValue));
                        // Example: a stored "72" logs the error, stops the service and is then
                        // saved as "73", because the increment below runs whether or not the stop
                        // happened.
                        if (update >= 72)
                        {
                            DXLogger.Error("LicenseService: Current value of Setting:" + update + " is more then 72. Stopping the Service.");
                            ServiceController sc = new ServiceController("Elleza DataXchange IXRORIO Service");
                            sc.Stop();
                        }
                        shutdownStatus.appSettingValue = SecurityHelper.Encrypt((update + 1).ToString());
                    }
                    settingDb.UpdateSetting(shutdownStatus);
                    return;
                }
                else if (eqm.Count > 0)
                {
                    // Any equipment resets the counter to 0, so only consecutive ticks without
                    // equipment count toward 72.
                    shutdownStatus.appSettingValue = SecurityHelper.Encrypt("0");
                    settingDb.UpdateSetting(shutdownStatus);
                }

                EquipmentDB equipmentDb = new EquipmentDB();
                var equipmentList = equipmentDb.GetAllEquipment();
                foreach (var remoteEquipment in eqm)
                {
                    // Equipment is matched by ID; tenant equipment with no local record is
                    // skipped.
                    var localEquipment = equipmentList.Find((eq) => eq.equipmentID == remoteEquipment.EquipmentId);
                    if (localEquipment != null)
                    {
                        if (localEquipment.licenseLevel != remoteEquipment.LicenseLevel)
                        {
                            DXLogger.Debug("LicenseService: License for Equipment [" + remoteEquipment.EquipmentName + "] is Changed, Restarting this Equipment.");
                            // The restart is requested by the equipment ID converted to a string.
                            SCommandPool.RestartCommand(localEquipment.equipmentID.ToString());
                        }
                    }
                }
            }
            catch (Exception _e)
            {
                DXLogger.Exception(_e);
            }
        }

        public void OnStop()
        {
            // Any failure while disposing the timer is logged rather than thrown.
            try
            {
                //Dispose timer
                m_timerThread.Dispose();
            }
            catch (Exception _e)
            {
                DXLogger.Exception(_e);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Standard dispose pattern: managed cleanup goes through OnStop only when disposing, and
        /// any exception from it is swallowed.
        /// </summary>
        protected virtual void Dispose(bool p_bDisposing)
        {
            if (m_bDisposed)
            {
                return;
            }

            if (p_bDisposing)
            {
                try
                {
                    OnStop();
                }
                catch
                {
                }
            }
            m_bDisposed = true;
        }

        #endregion
    }
}
