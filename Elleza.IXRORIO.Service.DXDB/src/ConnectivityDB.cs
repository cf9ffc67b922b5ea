/*
 * Tracks each piece of equipment's current connectivity status and queues connectivity events for
 * upload, with SQLite tables read through DataCache. Reads check the cache first and fall back to
 * a full table query that refills the cache. InsertConnectivityEvent compares a computed status
 * with the cached one and updates the cache only on a change. It then adds the part and active
 * work order, looked up through lazily created EquipmentDB and WorkOrderDB, before handing the
 * event to UploadQueueHelper. The Sync methods replace a whole table inside a transaction and then
 * clear the matching cache entry, so the next read reloads from the database.
 */
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Dapper;
using Devart.Data.SQLite;
using System.Threading;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using CurrentConnectivityEvent = Elleza.IXRORIO.Service.DXDB.Entities.CurrentConnectivityEvent;

namespace Elleza.IXRORIO.Service.DXDB
{
    public class ConnectivityDB
    {
        #region --Constructor--
        /// <summary>
        /// Connection string used by this class and also passed to the EquipmentDB and WorkOrderDB
        /// instances it creates, so all three point at the same database.
        /// </summary>
        private readonly string m_connectionString;
        private EquipmentDB m_equipmentDB;
        private WorkOrderDB m_workOrderDB;

        /// <summary>
        /// Created on first access and reused afterwards; only the two event-queuing methods touch
        /// it, so reads of connectivity never construct it.
        /// </summary>
        private EquipmentDB EquipmentDB
        {
            get
            {
                if (m_equipmentDB == null)
                {
                    m_equipmentDB = new EquipmentDB(m_connectionString);
                }
                return m_equipmentDB;
            }
        }

        /// <summary>
        /// Same lazy pattern as EquipmentDB, used only to find the active work order when an event
        /// is queued.
        /// </summary>
        private WorkOrderDB WorkOrderDB
        {
            get
            {
                if (m_workOrderDB == null)
                {
                    m_workOrderDB = new WorkOrderDB(m_connectionString);
                }
                return m_workOrderDB;
            }
        }
        public ConnectivityDB(string p_connectionString)
        {
            m_connectionString = p_connectionString;
        }

        public ConnectivityDB()
        {
            // Reads the "SQLLiteDB" entry from application configuration; if that entry is absent
            // the indexer returns null and reading ConnectionString throws NullReferenceException.
            m_connectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;
        }

        /// <summary>
        /// Cache-first read: a null from DataCache is a miss, which loads every
        /// CurrentEquipmentConnectivity row, stores the list in the cache and returns it. Later
        /// calls skip the database until the cache entry is cleared.
        /// </summary>
        public List<CurrentEquipmentConnectivity> GetAllEquipmentConnectivity()
        {
            List<CurrentEquipmentConnectivity> entries = DataCache.GetList<CurrentEquipmentConnectivity>(DataCache.CachedType.CurrentEquipmentConnectivityList);
            if (entries != null)
            {
                return entries;
            }
            using (SQLiteConnection connection = GetOpenConnection())
            {
                List<CurrentEquipmentConnectivity> results = connection.Query<CurrentEquipmentConnectivity>("Select * FROM CurrentEquipmentConnectivity").ToList();
                DataCache.UpdateList<CurrentEquipmentConnectivity>(DataCache.CachedType.CurrentEquipmentConnectivityList, results);
                return results;
            }
        }

        /// <summary>
        /// Same cache-then-table pattern as GetAllEquipmentConnectivity, applied to
        /// CurrentConnectivityEvent rows and their own cache slot.
        /// </summary>
        public List<CurrentConnectivityEvent> GetAllCurrentConnectivityEvent()
        {
            List<CurrentConnectivityEvent> entries = DataCache.GetList<CurrentConnectivityEvent>(DataCache.CachedType.CurrentConnectivityEventList);
            if (entries != null)
            {
                return entries;
            }
            using (SQLiteConnection connection = GetOpenConnection())
            {
                List<CurrentConnectivityEvent> results = connection.Query<CurrentConnectivityEvent>("Select * FROM CurrentConnectivityEvent").ToList();
                DataCache.UpdateList<CurrentConnectivityEvent>(DataCache.CachedType.CurrentConnectivityEventList, results);
                return results;
            }
        }
        #endregion

        #region -- SQL --
        private SQLiteConnection GetOpenConnection()
        {
            // Runs before every open so the tables exist even on a fresh database file. The caller
            // owns the returned open connection and must dispose it, as every caller here does
            // with using.
            DXDBSchema.CreateMissingTables(m_connectionString);
            SQLiteConnection connection = new SQLiteConnection(m_connectionString);
            RetryAction(connection.Open, "GetOpenConnection");
            return connection;
        }
        /// <summary>
        /// Runs the action until it succeeds or the retries run out. Trace with numRetries 3: a
        /// failure sleeps and the loop test moves the counter to 2, then to 1, then to 0. The
        /// fourth failure sees 0 and rethrows, so there are at most four attempts with 100 ms
        /// pauses between them.
        /// </summary>
        public static void RetryAction(Action action, string actionName)
        {
            int numRetries = 3;
            int millisecondsToWait = 100;
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            do
            {
                try
                {
                    action();
                    break;
                }
                catch
                {
                    // The bare throw rethrows the last failure with its original stack trace once
                    // the counter is spent.
                    if (numRetries <= 0)
                    {
                        throw;
                    }
                    Thread.Sleep(millisecondsToWait);
                }
            }
            while (numRetries-- > 0);
        }
        #endregion

        #region --Public Methods--
        /// <summary>
        /// add connectivityLoss event
        /// </summary>
        /// <param name="p_equipmentId"></param>
        /// <returns></returns>
        public bool AddConnectivityLoss(int p_equipmentId, int p_startStop)
        {
            try
            {
                // Reports a connectivity loss through InsertConnectivityEvent, which already
                // catches and logs its own exceptions.
                InsertConnectivityEvent(p_equipmentId, ConnectivityType.ConnectivityLoss, p_startStop);
                return true;

            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex);
            }
            return true;
        }

        /// <summary>
        /// Returns true when the equipment's stored status differs from the status
        /// ConnectivityHelper computes for a ConnectivityLoss with the given action. It returns
        /// false when no record exists for the equipment.
        /// </summary>
        public bool IsCurrentConnectivityStatus(int p_equipmentId, int p_statusAction)
        {
            try
            {
                bool active = false;
                // If several rows share the id, the first wins; with none, active stays false.
                var currEquipmentConnectivity = GetAllEquipmentConnectivity().Where(x => x.equipmentId == p_equipmentId).FirstOrDefault();
                if (currEquipmentConnectivity != null)
                {
                    int status = ConnectivityHelper.GetConnectivityStatus((int)ConnectivityType.ConnectivityLoss, p_statusAction);
                    active = (currEquipmentConnectivity.connectivityStatus != status);
                }
                return active;
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex);
            }
            return true;
        }

        /// <summary>
        /// Updates the equipment's cached current status and queues an upload event, but only when
        /// the status actually changes.
        /// </summary>
        public void InsertConnectivityEvent(int p_equipmentId, ConnectivityType p_connectivityType, int p_statusAction)
        {
            //add to current status in memory 
            try
            {
                DateTime now = DateTime.Now;

                var currEquipmentConnectivity = GetAllEquipmentConnectivity().Where(x => x.equipmentId == p_equipmentId).FirstOrDefault();
                
                // The cached connectivityStatus holds this combined value, so the comparison below
                // is between like values.
                int status = ConnectivityHelper.GetConnectivityStatus((int)p_connectivityType, p_statusAction);

                // An unchanged status produces neither a cache update nor a queued event, so
                // repeated reports of the same state collapse to one.
                if (currEquipmentConnectivity != null && currEquipmentConnectivity.connectivityStatus == status)
                {
                    return;
                }
                // Existing equipment gets its timestamp and status overwritten; unknown equipment
                // gets a new record with the same timestamp as the event.
                if (currEquipmentConnectivity != null)
                {
                    currEquipmentConnectivity.timeStamp = now;
                    currEquipmentConnectivity.connectivityStatus = status;
                }
                else
                {
                    currEquipmentConnectivity = new CurrentEquipmentConnectivity();
                    currEquipmentConnectivity.equipmentId = p_equipmentId;
                    currEquipmentConnectivity.timeStamp = now;
                    currEquipmentConnectivity.connectivityStatus = status;
                }
                // Only the cache is written here; this method issues no SQL against
                // CurrentEquipmentConnectivity itself.
                DataCache.UpdateItem<CurrentEquipmentConnectivity>(DataCache.CachedType.CurrentEquipmentConnectivityList, currEquipmentConnectivity);

                //Add event to upload pending list
                var currEquipmentPart = EquipmentDB.GetCurrentEquipmentPart(p_equipmentId);
                var workOrder = WorkOrderDB.GetActiveWorkOrderByEquipmentId(p_equipmentId);

                ConnectivityEvent oEvent = new ConnectivityEvent();
                oEvent.EquipmentId = p_equipmentId;
                // Missing part or work order data becomes an empty string rather than null, so the
                // queued event always carries both fields.
                oEvent.PartNumber = currEquipmentPart != null ? currEquipmentPart.partNumber : string.Empty;
                oEvent.WorkOrderNumber = workOrder != null && !string.IsNullOrEmpty(workOrder.workOrderNumber) ? workOrder.workOrderNumber : string.Empty;
                // Both values are cast to byte, so only their low eight bits are kept in the
                // event.
                oEvent.ConnectivityType = (byte)p_connectivityType;
                oEvent.StatusAction = (byte)p_statusAction;
                oEvent.timeStamp = now;
                UploadQueueHelper.InsertRequest(oEvent);
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex);
            }
        }

        /// <summary>
        /// Queues an event the same way as the second half of InsertConnectivityEvent but skips the
        /// status comparison and cache update, so it queues even when nothing changed.
        /// </summary>
        public void InsertCurrentConnectivityEvent(int p_equipmentId, ConnectivityType p_connectivityType, int p_statusAction)
        {
            try
            {
                //Add event to upload pending list
                DateTime now = DateTime.Now;
                var currEquipmentPart = EquipmentDB.GetCurrentEquipmentPart(p_equipmentId);
                var workOrder = WorkOrderDB.GetActiveWorkOrderByEquipmentId(p_equipmentId);

                ConnectivityEvent oEvent = new ConnectivityEvent();
                oEvent.EquipmentId = p_equipmentId;
                oEvent.PartNumber = currEquipmentPart != null ? currEquipmentPart.partNumber : string.Empty;
                oEvent.WorkOrderNumber = workOrder != null && !string.IsNullOrEmpty(workOrder.workOrderNumber) ? workOrder.workOrderNumber : string.Empty;
                oEvent.ConnectivityType = (byte)p_connectivityType;
                oEvent.StatusAction = (byte)p_statusAction;
                oEvent.timeStamp = now;
                UploadQueueHelper.InsertRequest(oEvent);
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex);
            }
        }
        /// <summary>
        /// Replaces the whole CurrentEquipmentConnectivity table with the given list in one
        /// transaction. It returns true after commit and false after any failure, which is rolled
        /// back and logged. An empty list leaves the table empty and still returns true.
        /// </summary>
        public bool SyncCurrentEquipmentConnectivity(List<CurrentEquipmentConnectivity> p_connectivityEventsList)
        {
            using (SQLiteConnection connection = GetOpenConnection())
            {
                SQLiteTransaction transaction = connection.BeginTransaction();
                try
                {
                    // Delete all existing records in entity table.
                    string sqlDelete = "DELETE FROM [CurrentEquipmentConnectivity]";
                    // The delete and every insert share the transaction, so a failed insert also
                    // undoes the delete and the old rows survive.
                    connection.Execute(sqlDelete, transaction);

                    // Insert Records to table [CurrentEquipmentConnectivity] 
                    foreach (var currentConnectivity in p_connectivityEventsList)
                    {
                        // string.Format with no arguments returns the text unchanged. Dapper binds
                        // each @ name from the matching property of the list item.
                        string sqlInsert = string.Format(
                            "INSERT INTO CurrentEquipmentConnectivity " +
                            "(equipmentId, timeStamp, connectivityStatus) " +
                            "VALUES (@equipmentId, @timeStamp, @connectivityStatus) "
                            );
                        connection.Execute(sqlInsert, currentConnectivity, transaction);
                    }
                    transaction.Commit();
                    // Clearing rather than refilling the cache makes the next
                    // GetAllEquipmentConnectivity reload from the table just written.
                    DataCache.ClearCache(DataCache.CachedType.CurrentEquipmentConnectivityList);
                    return true;
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    DXLogger.Exception(ex);
                }
            }
            // Reached only after a rollback, since the success path returns inside the try.
            return false;
        }

        /// <summary>
        /// Same delete-then-insert replacement as SyncCurrentEquipmentConnectivity, for the
        /// CurrentConnectivityEvent table and its four columns.
        /// </summary>
        public bool SyncCurrentConnectivityEvent(List<CurrentConnectivityEvent> p_connectivityEventsList)
        {
            using (SQLiteConnection connection = GetOpenConnection())
            {
                SQLiteTransaction transaction = connection.BeginTransaction();
                try
                {
                    // Delete all existing records in entity table.
                    string sqlDelete = "DELETE FROM [CurrentConnectivityEvent]";
                    connection.Execute(sqlDelete, transaction);

                    // Insert Records to table [CurrentConnectivityEvent] 
                    foreach (var currentConnectivity in p_connectivityEventsList)

                    {
                        string sqlInsert = string.Format(
                            "INSERT INTO CurrentConnectivityEvent " +
                            "(equipmentId, connectivityType, timeStamp, currentlyActive) " +
                            "VALUES (@equipmentId, @connectivityType, @timeStamp, @currentlyActive) "
                            );
                        connection.Execute(sqlInsert, currentConnectivity, transaction);
                    }
                    transaction.Commit();
                    //Delete cached list any update local cached list
                    DataCache.ClearCache(DataCache.CachedType.CurrentConnectivityEventList);
                    // The list just written is also kept in the PrevCurrentConnectivityEventList
                    // cache slot, while the main slot is emptied so the next read reloads.
                    DataCache.UpdateList<CurrentConnectivityEvent>(DataCache.CachedType.PrevCurrentConnectivityEventList, p_connectivityEventsList);
                    return true;
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    DXLogger.Exception(ex);
                }
            }
            return false;
        }
        #endregion
    }
}
