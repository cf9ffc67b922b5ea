/*
 * Copies ideal setup, cycle and operation times from the REST service into the local database,
 * then reports the stored record IDs back to the service. The public entry point reads the service
 * ID and counts the local ideal times. An empty local table turns the fetch into a forced one.
 * ProcessIdealTimes fetches and maps the records and writes them locally. Only when that write
 * reports success does it send their IDs through UpdateIdealTimeSyncTable. Unlike the other sync
 * classes, the isFromHeartBeat flag is never consulted here.
 */
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Service.DXService.RESTClient
{
    public class IdealTimeSync
    {
        /// <summary>
        /// Returns false only if reading the setting or counting rows throws. Failures inside
        /// ProcessIdealTimes are caught there, so the method still returns true.
        /// </summary>
        public bool SyncDBWithRESTService(bool isFromHeartBeat = false)
        {
            try
            {
                var idealTimeDB = new IdealTimeDB();
                var serviceID = new SettingDB().GetSettingValue<int>("DXServiceID");
                var idealTimeCount = idealTimeDB.GetIdealTimesCount();
                // For example, a count of 0 passes isForced as true, and a count of 5 passes
                // false.
                ProcessIdealTimes(serviceID, (idealTimeCount <= 0 ? true : false));
                return true;
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex);
                return false;
            }
        }
        private static void ProcessIdealTimes(int dxServiceID, bool isForced)
        {
            try
            {
                // A service ID of zero or less skips the whole fetch without any error.
                if (dxServiceID > 0)
                {
                    var idealTimeDB = new IdealTimeDB();
                    SQLiteSync.LogTimeStampCallStart("GetIdealTimesForSync");
                    var idealTimes = RestClient.Current.GetIdealTimesForSync(dxServiceID.ToString(), isForced);
                    SQLiteSync.LogTimeStampCallEnd("GetIdealTimesForSync");
                    if (idealTimes != null)
                    {
                        var idealTimesEx = new List<DXDB.Entities.IdealTime>();
                        foreach (var idealTime in idealTimes)
                        {
                            idealTimesEx.Add(new DXDB.Entities.IdealTime()
                            {
                                idealTimeId = idealTime.IdealTimeId,
                                partNumber = idealTime.PartNumber,
                                equipmentId = idealTime.EquipmentId,
                                setupTime = (idealTime.SetupTime == null ? null : (double?)idealTime.SetupTime),
                                cycleTime = (idealTime.CycleTime == null ? null : (double?)idealTime.CycleTime),
                                operationTime = (idealTime.OperationTime == null ? null : (double?)idealTime.OperationTime),
                                setupTimeSourceId = idealTime.SetupTimeSourceId,
                                cycleTimeSourceId = idealTime.CycleTimeSourceId,
                                operationTimeSourceId = idealTime.OperationTimeSourceId,
                                statusId = idealTime.StatusId
                            });
                        }
                        // An empty fetch leaves result false, so no IDs are reported to the
                        // service.
                        bool result = false;
                        if (idealTimesEx.Count > 0)
                        {
                            result = idealTimeDB.SyncIdealTimes(idealTimesEx);
                        }
                        // IDs are sent back only after the local write returns true, so the
                        // service is told only about records that were stored here.
                        if (result)
                        {
                            List<string> idealTimeIDs = new List<string>();
                            idealTimesEx.ForEach(t => idealTimeIDs.Add(t.idealTimeId.ToString()));
                            SQLiteSync.LogTimeStampCallStart("UpdateIdealTimeSyncTable");
                            RestClient.Current.UpdateIdealTimeSyncTable(dxServiceID.ToString(), idealTimeIDs);
                            SQLiteSync.LogTimeStampCallEnd("UpdateIdealTimeSyncTable");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, and the caller does not see it.
                DXLogger.Exception(ex);
            }
        }
    }
}
