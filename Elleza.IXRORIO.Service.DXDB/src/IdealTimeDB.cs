/*
 * Maintains the local IdealTime table and the cached ideal-time lists, answers setup, cycle or
 * operation ideal-time queries for the part active on an equipment, and queues ideal-time updates
 * for upload. Reads go through DataCache first and fall back to the database. For that reason
 * SyncIdealTimes clears the IdealTimeList cache after writing and then passes the freshly loaded
 * list to WorkOrderDB. The EquipmentDB and WorkOrderDB helpers are created on first use with the
 * same connection string. Connections are opened with a schema check followed by a retried open.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Threading;
using Dapper;
using Devart.Data.SQLite;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using IdealTime = Elleza.IXRORIO.Service.DXDB.Entities.IdealTime;
using WorkOrderOperation = Elleza.IXRORIO.Service.DXDB.Entities.WorkOrderOperation;

namespace Elleza.IXRORIO.Service.DXDB
{
    public class IdealTimeDB
    {
        private readonly string m_connectionString;
        /// <summary>
        /// Created on first use; both helpers share m_connectionString.
        /// </summary>
        private EquipmentDB m_equipmentDB;
        private WorkOrderDB m_workOrderDB;

        /// <summary>
        /// Type names compared with the upper-cased type argument, so callers may pass any letter
        /// case.
        /// </summary>
        public readonly string IDEAL_TIME_SETUP = "SETUP";
        public readonly string IDEAL_TIME_CYCLE = "CYCLE";
        public readonly string IDEAL_TIME_OPERATION = "OPERATION";

        public IdealTimeDB(string p_connectionString)
        {
            m_connectionString = p_connectionString;
        }

        public IdealTimeDB()
        {
            m_connectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;
        }

        /// <summary>
        /// Applies a batch from the web side: entries with statusId 1 are upserted by idealTimeId
        /// and all other entries are deleted. The two passes run in separate transactions, so if
        /// the delete pass fails, the upserts from the first pass are already committed and stay.
        /// </summary>
        public bool SyncIdealTimes(List<IdealTime> dxIdealTimesList)
        {
            var startTime = DateTime.Now;
            using (var connection = GetOpenConnection())
            {
                SQLiteTransaction transaction = connection.BeginTransaction();

                try
                {
                    foreach (var dxIdealTime in dxIdealTimesList.Where(t => t.statusId == 1))
                    {
                        // if it exists then first delete it
                        string commandText = "DELETE FROM [IdealTime] where idealTimeId = @idealTimeId";
                        connection.Execute(commandText, new { dxIdealTime.idealTimeId }, transaction);

                        // then insert it
                        commandText = "INSERT INTO [IdealTime] ([idealTimeId], [partNumber], [equipmentId], [setupTime], [cycleTime], [operationTime], [setupTimeSourceId], [cycleTimeSourceId], [operationTimeSourceId], [statusId]) VALUES (@idealTimeId, @partNumber, @equipmentId, @setupTime, @cycleTime, @operationTime, @setupTimeSourceId, @cycleTimeSourceId, @operationTimeSourceId, @statusId)";
                        connection.Execute(commandText, dxIdealTime, transaction);
                    }

                    transaction.Commit();

                    // delete all ideal times those are deleted from web db
                    transaction = connection.BeginTransaction();
                    foreach (var dxIdealTimeNot in dxIdealTimesList.Where(t => t.statusId != 1))
                    {
                        string commandText = "DELETE FROM [IdealTime] where idealTimeId = @idealTimeId";
                        connection.Execute(commandText, new { dxIdealTimeNot.idealTimeId }, transaction);
                    }

                    transaction.Commit();

                    var timeSpan = DateTime.Now.Subtract(startTime);
                    // Clearing the cache makes GetAllIdealTime below reload from the table instead
                    // of returning the list from before the sync.
                    DataCache.ClearCache(DataCache.CachedType.IdealTimeList);

                    if (m_workOrderDB == null)
                        m_workOrderDB = new WorkOrderDB(m_connectionString);

                    // The work order operations receive the full reloaded list, not just the
                    // changed entries.
                    m_workOrderDB.UpdateIdealOperationTime(GetAllIdealTime());
                    return true;
                }
                catch (Exception ex)
                {
                    DXLogger.Exception(ex);
                    try
                    {
                        // Rollback is guarded because it can fail itself, for example when the
                        // exception came after a commit. Its error is logged in addition to the
                        // original one.
                        transaction.Rollback();
                    }
                    catch (Exception rollbackEx)
                    {
                        DXLogger.Exception(rollbackEx);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Touches only the cache: the reduced list replaces whatever was cached and is never
        /// written to the database. GetAllIdealTimeReduced reads it back.
        /// </summary>
        public bool SyncIdealTimesReduced(List<IdealTime> p_lstIdealTimesReduced)
        {
            var startTime = DateTime.Now;
            var ret = true;
            try
            {
                DataCache.ClearCache(DataCache.CachedType.IdealTimeListReduced);
                DataCache.UpdateList(DataCache.CachedType.IdealTimeListReduced, p_lstIdealTimesReduced);
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex);
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Query errors are logged and give 0. A failure to open the connection is thrown to the
        /// caller, because GetOpenConnection runs outside the try.
        /// </summary>
        public long GetIdealTimesCount()
        {
            using (var connection = GetOpenConnection())
            {
                try
                {
                    return connection.Query<long>("Select count(*) from [IdealTime]").SingleOrDefault();
                }
                catch (Exception ex)
                {
                    DXLogger.Exception(ex);
                }
            }

            return 0;
        }

        private SQLiteConnection GetOpenConnection()
        {
            DXDBSchema.CreateMissingTables(m_connectionString);
            var connection = new SQLiteConnection(m_connectionString);

            RetryAction(() =>
                connection.Open(), "GetOpenConnection");

            return connection;
        }
        public static void RetryAction(Action action, string actionName)
        {
            var Retries = 3;
            var RetryDelay = 100;

            if (action == null)
                throw new ArgumentNullException("action");

            do
            {
                try
                {
                    action();
                    break; // success!
                }
                catch
                {
                    if (Retries <= 0)
                        throw; // give up

                    Thread.Sleep(RetryDelay);
                }
            } while (Retries-- > 0);
        }

        /// <summary>
        /// Returns, as text, the ideal time of the given type for the part currently active on
        /// equipmentID. Returns "NA" when the type is not SETUP, CYCLE or OPERATION, when no part
        /// is active, or when the lookup leaves no value. Example: type "cycle", active part P1 and
        /// a row for that equipment and part with cycleTime 12.5 give "12.5", formatted in the
        /// current culture.
        /// </summary>
        public string GetCurrentEquipmentPartIdealTime(int equipmentID, string type)
        {
            if (type.ToUpper() != IDEAL_TIME_CYCLE && type.ToUpper() != IDEAL_TIME_OPERATION && type.ToUpper() != IDEAL_TIME_SETUP)
            {
                DXLogger.Equipment("GetCurrentEquipmentPartIdealTime: Invalid type argument: " + (string.IsNullOrEmpty(type) ? "" : type), equipmentID, LogHelper.EquipmentAppenderType.Error);
                return "NA";
            }

            if (m_equipmentDB == null)
                m_equipmentDB = new EquipmentDB(m_connectionString);

            // Only a row with currentlyActive equal to 1 counts; if there are several, the first
            // one returned is used.
            var partNumber = m_equipmentDB.GetAllCurrentEquipmentPart().Where(x => x.equipmentID == equipmentID && x.currentlyActive == 1).Select(y => y.partNumber).FirstOrDefault();

            WorkOrderOperation workOrderOperation = null;

            if (type.ToUpper() == IDEAL_TIME_OPERATION && !string.IsNullOrEmpty(partNumber))
            {
                if (m_workOrderDB == null)
                    m_workOrderDB = new WorkOrderDB(m_connectionString);

                // The work order operation is needed only for the manual OPERATION override below.
                workOrderOperation = m_workOrderDB.GetActiveWorkOrderOperationByEquipmentId(equipmentID, partNumber);
            }
            
            double? idealtime = null;
            if (!string.IsNullOrEmpty(partNumber))
            {
                // The column is chosen per row by the same upper-cased type test used above.
                idealtime = GetAllIdealTime().Where(x => x.equipmentId == equipmentID && x.partNumber == partNumber).Select(y => type.ToUpper() == IDEAL_TIME_CYCLE ?  y.cycleTime : type.ToUpper() == IDEAL_TIME_OPERATION ? y.operationTime : y.setupTime).FirstOrDefault();

                // if the operation time has been manually set in the workorderoperation then override the ideal time here
                if (workOrderOperation != null && workOrderOperation.idealOperationTime.HasValue && workOrderOperation.operationTimeSourceId == 3) //3 = Manual
                    idealtime = workOrderOperation.idealOperationTime;
            }

            return idealtime != null ? idealtime.Value.ToString() : "NA";
        }

        /// <summary>
        /// Returns the cached list when there is one. Otherwise it loads the whole IdealTime table,
        /// stores it in the cache and returns it, so later calls skip the database until the cache
        /// is cleared.
        /// </summary>
        public List<IdealTime> GetAllIdealTime()
        {
            var existing = DataCache.GetListNoClone<IdealTime>(DataCache.CachedType.IdealTimeList);

            if (existing != null)
                return existing;

            using (var connection = GetOpenConnection())
            {
                var list = connection.Query<IdealTime>("Select * from IdealTime").ToList();
                DataCache.UpdateList(DataCache.CachedType.IdealTimeList, list);
                return list;
            }
        }

        /// <summary>
        /// Never reads the database: unless SyncIdealTimesReduced has filled the cache, it returns
        /// a new empty list.
        /// </summary>
        public List<IdealTime> GetAllIdealTimeReduced()
        {
            var existing = DataCache.GetListNoClone<IdealTime>(DataCache.CachedType.IdealTimeListReduced);

            if (existing != null)
                return existing;
            else
                return new List<IdealTime>();
        }

        /// <summary>
        /// Queues an ideal-time change for upload instead of writing the table. p_parameter must
        /// parse as a positive number; otherwise nothing is queued and false is returned. For the
        /// OPERATION type with conversion on, 60 is divided by the value: an input of 30 is sent as
        /// 2.0, and 0.5 as 120.
        /// </summary>
        public bool AddIdealTimeUpdate(int p_equipmentID, string p_activePN, string p_parameter, string p_idealTimeValueType, bool p_convertToMinutesPerPart = true)
        {
            var value = 0.0;
            if (double.TryParse(p_parameter, out value))
            {
                if (value > 0)
                {
                    if (p_idealTimeValueType.ToLowerInvariant().Equals(IDEAL_TIME_OPERATION.ToLowerInvariant()) && p_convertToMinutesPerPart)
                        value = 60.0 / value;

                    var request = new IdealTimeEvent
                    {
                        EquipmentId = p_equipmentID,
                        PartNumber = p_activePN,
                        IdealTimeType = p_idealTimeValueType,
                        IdealTimeTypeValue = value

                    };
                    // Stamped with the local time at the moment the request is queued.
                    request.timeStamp = DateTime.Now;

                    UploadQueueHelper.InsertRequest(request);

                    return true;
                }
            }
            return false;
        }
    }
}
