/*
 * Reads and changes work orders, their operations and work order identifiers kept in a local
 * SQLite database reached through Dapper, with DataCache in front of it. The three GetAll readers
 * check DataCache first and, on a miss, load the whole table and store it back, so the lookup
 * methods filter those in-memory lists, mostly matching numbers case-insensitively. The Sync
 * methods replace table contents inside one transaction and then clear the matching cache entries
 * so the next read reloads from the database. The job actions (start, end, close, build quantity,
 * part count confirmation) run no SQL here: they change the cached objects, queue an event through
 * UploadQueueHelper, pass the objects to DataCache.UpdateItem and return a Clone of the work
 * order.
 */
using Dapper;
using Devart.Data.SQLite;
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXCommon.CurrentData;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Threading;
using IdealTime = Elleza.IXRORIO.Service.DXDB.Entities.IdealTime;
using WorkOrder = Elleza.IXRORIO.Service.DXDB.Entities.WorkOrder;
using WorkOrderIdentifier = Elleza.IXRORIO.Service.DXDB.Entities.WorkOrderIdentifier;
using WorkOrderOperation = Elleza.IXRORIO.Service.DXDB.Entities.WorkOrderOperation;
using ItemFormat = Elleza.IXRORIO.Service.DXDB.Entities.ItemFormat;
using TimeHelper = Elleza.IXRORIO.Service.DXDB.Helpers.TimeHelper;

namespace Elleza.IXRORIO.Service.DXDB
{
    /// <summary>
    /// Holds no work order data of its own; every read goes through DataCache or a fresh
    /// connection, so several instances built on the same connection string see the same cached
    /// lists.
    /// </summary>
    public class WorkOrderDB
    {
        /// <summary>
        /// Helper database objects are created on first use through the private properties below
        /// and then reused for the life of this instance; they are built with their own
        /// parameterless constructors, not with this instance's connection string.
        /// </summary>
        private UserDB m_userDB;
        private PartsDB m_partDB;
        private IdealTimeDB m_idealTimeDB;
        /// <summary>
        /// Set once by a constructor and used by GetOpenConnection for every query this class runs.
        /// </summary>
        private readonly string m_connectionString;
        /// <summary>
        /// Constructor with default Connection String
        /// </summary>
        public WorkOrderDB()
        {
            // Reads the entry named SQLLiteDB from the application configuration; if that entry is
            // absent the indexer yields null and reading ConnectionString throws, so construction
            // fails.
            this.m_connectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;
        }
        /// <summary>
        /// Constructor with provided Connection String
        /// </summary>
        /// <param name="p_connectionString">The Connection String</param>
        public WorkOrderDB(string p_connectionString)
        {
            // No check is made here; a null or malformed string only surfaces when
            // GetOpenConnection first tries to use it.
            this.m_connectionString = p_connectionString;
        }

        #region Private
        /// <summary>
        /// Lazily creates the UserDB used to find the active user id that the job action events
        /// carry.
        /// </summary>
        private UserDB UserDB {
            get
            {
                if (m_userDB == null)
                {
                    m_userDB = new UserDB();
                }
                return m_userDB;
            }
        }
        private PartsDB PartDB
        {
            get
            {
                if (m_partDB == null)
                {
                    m_partDB = new PartsDB();
                }
                return m_partDB;
            }
        }

        private IdealTimeDB IdealTimeDB
        {
            get
            {
                if (m_idealTimeDB == null)
                {
                    m_idealTimeDB = new IdealTimeDB();
                }
                return m_idealTimeDB;
            }
        }

        /// <summary>
        /// Returns an opened connection that the caller owns; every caller wraps it in a using
        /// block so it is closed after the query or transaction.
        /// </summary>
        private SQLiteConnection GetOpenConnection()
        {
            // Runs before every open so that the tables the queries below name exist even on a new
            // database file.
            DXDBSchema.CreateMissingTables(m_connectionString);
            var sqlConnection = new SQLiteConnection(m_connectionString);
            // Opening goes through RetryAction, so a failing open is attempted up to four times
            // before the exception reaches the caller.
            RetryAction(() => sqlConnection.Open(), "GetOpenConnection");
            return sqlConnection;
        }
        ///<summary>
        ///Retry helpers
        ///</summary>
        public static void RetryAction(Action action, string actionName)
        {
            // Runs the action and returns on the first success; a failure is caught, followed by a
            // 100 ms sleep, and the action is tried again until the retry budget is spent.
            var retries = 3;
            var waitTimeMs = 100;
            if (action == null)
                throw (new ArgumentNullException("action"));
            // Trace with retries = 3: failures one, two and three each sleep and decrement the
            // counter to 2, 1 and 0; the fourth failure finds retries at 0 and rethrows the
            // original exception, so there are at most four calls and three waits.
            do
            {
                try { action.Invoke(); return; }
                catch
                {
                    if (retries <= 0)
                        throw;
                    Thread.Sleep(waitTimeMs);
                }
            } while (retries-- > 0);
        }
        /// <summary>
        /// Sync the work order operation ideal time to local db
        /// </summary>
        /// <param name="p_lstIdealTime">List of part number ideal time and operation time</param>
        /// <returns></returns>
        public Boolean UpdateIdealOperationTime(List<IdealTime> p_lstIdealTime)
        {
            // Null and empty lists are treated as nothing to do and report success without opening
            // a connection.
            if (p_lstIdealTime == null)
                return true;
            if (p_lstIdealTime.Count == 0)
                return true;

            using (var db = GetOpenConnection())
            {
                // All updates run in one transaction so that a failure part way through leaves no
                // operation half updated; the catch below rolls it back.
                var transaction = db.BeginTransaction();
                try
                {
                    // Every work order is read from the table, not from the cache, so the update
                    // sees the stored rows inside the same transaction.
                    var lstWorkOrder = db.Query<WorkOrder>("Select * from [WorkOrder]", transaction: transaction).ToList();
                    if (lstWorkOrder == null)
                        lstWorkOrder = new List<WorkOrder>();

                    foreach (var wo in lstWorkOrder)
                    {
                        // Only operations of this work order whose operationTimeSourceId equals 1
                        // are candidates; operations with any other source keep their ideal time.
                        var lstWorkOrderOperation = db.Query<WorkOrderOperation>("Select * from [WorkOrderOperation] WHERE workOrderNumber = @workOrderNumber AND operationTimeSourceId = 1", new { workOrderNumber = wo.workOrderNumber }, transaction: transaction).ToList();
                        if (lstWorkOrderOperation == null)
                            lstWorkOrderOperation = new List<WorkOrderOperation>();

                        foreach (var woo in lstWorkOrderOperation)
                        {
                            // The ideal time is matched on the operation's equipment and the
                            // parent work order's part number, with an exact, case-sensitive
                            // string comparison; the first match wins when the list holds
                            // duplicates.
                            var idealTime = p_lstIdealTime.Where(x => x.equipmentId == woo.equipmentId && x.partNumber == wo.partNumber).FirstOrDefault();
                            if (idealTime != null)
                            {
                                // A row is only written when the value differs, so an unchanged
                                // list issues no UPDATE statements; the row is keyed by equipment,
                                // work order number and operation.
                                if (woo.idealOperationTime != idealTime.operationTime)
                                {
                                    woo.idealOperationTime = idealTime.operationTime;
                                    var insert = "UPDATE [WorkOrderOperation] SET idealOperationTime = @idealOperationTime WHERE equipmentId = @equipmentId AND workOrderNumber = @workOrderNumber AND operation = @operation";
                                    var rowsAffected = db.Execute(insert, new { idealOperationTime = woo.idealOperationTime, equipmentId = woo.equipmentId, workOrderNumber = woo.workOrderNumber, operation = woo.operation}, transaction);
                                }
                            }
                        }
                    }
                    // The caches are cleared only after a successful commit, so the next
                    // GetAllWorkOrders or GetAllWorkOrderOperations call reloads the new ideal
                    // times from the table.
                    transaction.Commit();

                    // Clearing both lists forces a full reload; cached changes made through
                    // DataCache.UpdateItem that were not stored in these tables are not kept in
                    // the lists rebuilt here.
                    DataCache.ClearCache(DataCache.CachedType.WorkOrderList);
                    DataCache.ClearCache(DataCache.CachedType.WorkOrderOperationList);

                    return true;
                }
                catch (Exception ex)
                {
                    // Any exception, including one from the commit, rolls back, is logged and
                    // turns into a false result instead of propagating.
                    transaction.Rollback(); 
                    DXLogger.Exception(ex, "");
                    return false;
                }
            }
        }
        /// <summary>
        /// Fetch all workorder in local db from cahce
        /// </summary>
        /// <returns></returns>
        public List<WorkOrder> GetAllWorkOrders()
        {
            // A non-null list from the cache is returned as is, so callers share and may change
            // the same objects the cache holds.
            List<WorkOrder> lstWorkOrders = DataCache.GetList<WorkOrder>(DataCache.CachedType.WorkOrderList, 0);
            if (lstWorkOrders != null)
                return lstWorkOrders;

            using (var db = GetOpenConnection())
            {
                // On a cache miss the whole WorkOrder table is loaded and handed to the cache, so
                // the next call is served without touching the database.
                lstWorkOrders = db.Query<WorkOrder>("Select * from [WorkOrder]").ToList();
                DataCache.UpdateList(DataCache.CachedType.WorkOrderList, lstWorkOrders, false, 0);
                return lstWorkOrders;
            }
        }

        /// <summary>
        /// Update the db in the cache, then add to cloud queue
        /// </summary>
        /// <param name="p_workOrder">Work Order to add</param>
        /// <param name="p_workOrderOperation">Work Order Operation to add</param>
        public void AddWorkOrderNoToDB(WorkOrder p_workOrder, WorkOrderOperation p_workOrderOperation)
        {
            try
            {
                // Each argument is passed to the cache independently, so a null work order still
                // lets the operation be cached and the other way round.
                if (p_workOrder != null)
                {
                    DataCache.UpdateItem(DataCache.CachedType.WorkOrderList, p_workOrder);
                }

                if (p_workOrderOperation != null)
                {
                    DataCache.UpdateItem(DataCache.CachedType.WorkOrderOperationList, p_workOrderOperation);
                }

                // Building the event reads both arguments, so if either is null it throws here,
                // the catch logs it and nothing is queued even though the other object may already
                // be in the cache.
                DateTime now = DateTime.Now;
                var wo = new WorkOrderDataEvent
                {
                    EquipmentId = p_workOrderOperation.equipmentId,
                    WorkOrderNumber = p_workOrder.workOrderNumber,

                    WorkOrderDescription = p_workOrder.workOrderDescription,
                    PartNumber = p_workOrder.partNumber,
                    timeStamp = now,
                    StatusId = (byte)p_workOrder.statusId,

                    WorkOrderOperation = p_workOrderOperation.operation,
                    WorkOrderOperationStatusId = (byte)p_workOrderOperation.statusId,
                };

                // The event is queued only after both cache updates, so the upload carries the
                // same values the cache now holds.
                UploadQueueHelper.InsertRequest(wo);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed; callers such as createWorkOrderAndOperation
                // get no signal that the add did not complete.
                DXLogger.Exception(ex, "");
            }
            return;
        }
        /// <summary>
        /// Fetch all Work Order Identifiers in from db
        /// </summary>
        /// <returns></returns>
        public List<WorkOrderIdentifier> GetAllWorkOrderIdentifiers()
        {
            // Same cache-first pattern as GetAllWorkOrders, applied to the WorkOrderIdentifier
            // table and its own cache entry.
            List<WorkOrderIdentifier> lstWorkOrders = DataCache.GetList<WorkOrderIdentifier>(DataCache.CachedType.WorkOrderIdentifierList, 0);
            if (lstWorkOrders != null)
                return lstWorkOrders;

            using (var db = GetOpenConnection())
            {
                lstWorkOrders = db.Query<WorkOrderIdentifier>("Select * from [WorkOrderIdentifier]").ToList();
                DataCache.UpdateList(DataCache.CachedType.WorkOrderIdentifierList, lstWorkOrders, false, 0);
                return lstWorkOrders;
            }
        }
        /// <summary>
        /// Fetch all workorder and operation from the db based on workorder and operation number
        /// </summary>
        /// <param name="p_parameterData">Work Order Number and Work Order Operation Number</param>
        /// <returns>The one active work order and operation</returns>
        public EquipmentWorkOrderData GetAllWorkOrdersOnDemand(List<string> p_parameterData)
        {
            // Expects exactly two parameters: the work order number at index 0 and the operation
            // number at index 1.
            EquipmentWorkOrderData equipmentWorkOrderData = new EquipmentWorkOrderData();

            // Any other count, including zero, returns the new object without setting its three
            // lists, so they keep whatever the type initialises them to.
            if (p_parameterData.Count != 2)
                return equipmentWorkOrderData;

            equipmentWorkOrderData.ActiveWorkOrders = null;
            equipmentWorkOrderData.InactiveWorkOrders = null;
            equipmentWorkOrderData.WorkOrders = null;

            var workOrderNumber = p_parameterData[0];
            var wooNumber = p_parameterData[1];

            // Despite the list name this is a single work order: the first whose number matches
            // case-insensitively, or null.
            var lstWorkOrder = GetWorkOrderByWorkOrderNumbers(workOrderNumber);


            if (lstWorkOrder != null)
            {
                // The operation is looked up on the stored work order number, not the caller's
                // casing, and across all equipment, so the first matching operation found is used
                // whatever its equipment or status.
                var lstWorkOrderOperation = GetWorkOrderOperationByWorkOrderOperationNumber(lstWorkOrder.workOrderNumber, wooNumber);

                if (lstWorkOrderOperation != null)
                {
                    equipmentWorkOrderData.WorkOrders = GetWorkOrdersDataOnDemand(lstWorkOrder, lstWorkOrderOperation);
                }
            }
            return equipmentWorkOrderData;
        }
        /// <summary>
        /// Fetch all workorder operation in db from cache
        /// </summary>
        /// <returns></returns>
        public List<WorkOrderOperation> GetAllWorkOrderOperations()
        {
            // Same cache-first pattern as GetAllWorkOrders for the WorkOrderOperation table; the
            // lookup methods below all filter this list.
            List<WorkOrderOperation> lstWorkOrderOperation = DataCache.GetList<WorkOrderOperation>(DataCache.CachedType.WorkOrderOperationList, 0);
            if (lstWorkOrderOperation != null)
                return lstWorkOrderOperation;

            using (var db = GetOpenConnection())
            {
                lstWorkOrderOperation = db.Query<WorkOrderOperation>("Select * from [WorkOrderOperation]").ToList();
                DataCache.UpdateList(DataCache.CachedType.WorkOrderOperationList, lstWorkOrderOperation, false, 0);
                return lstWorkOrderOperation;
            }
        }
        /// <summary>
        /// Fetch active workorder based in equipment is
        /// </summary>
        /// <param name="p_equipmentId">Equipment Id</param>
        /// <returns>The active workorder of the equipment id</returns>
        public WorkOrder GetActiveWorkOrderByEquipmentId(int p_equipmentId)
        {
            //Retrieve all the necessary records from the local DB.
            //Run the query.
            return GetAllWorkOrders().Where(x => x.statusId == (byte)WorkOrderStatus.Active
                                  && GetAllWorkOrderOperations().Any(y => y.equipmentId == p_equipmentId
                                                                        && y.workOrderNumber.ToLowerInvariant().Equals(x.workOrderNumber.ToLowerInvariant())
                                                                        && y.statusId == (byte)WorkOrderStatus.Active)).FirstOrDefault();
        }
        /// <summary>
        /// Fetch active workorder based on equipment ids
        /// </summary>
        /// <param name="p_equipmentIds"></param>
        /// <returns>The active workorders in equipment ids</returns>
        public List<WorkOrder> GetActiveWorkOrderByEquipmentIds(List<int> p_equipmentIds)
        {
            //Retrieve all the necessary records from the local DB.
            //Run the query.
            return GetAllWorkOrders().Where(x => x.statusId == (byte)WorkOrderStatus.Active
                                  && GetAllWorkOrderOperations().Any(y => p_equipmentIds.Contains(y.equipmentId)
                                                                        && y.workOrderNumber.ToLowerInvariant().Equals(x.workOrderNumber.ToLowerInvariant())
                                                                        && y.statusId == (byte)WorkOrderStatus.Active)).ToList();
        }
        /// <summary>
        /// Fetch inactive workorder based on equipment id
        /// </summary>
        /// <param name="p_equipmentId">Equipment Id</param>
        /// <returns>The unfinished workorder of the equipment id</returns>
        public WorkOrder GetInactiveWorkOrderByEquipmentId(int p_equipmentId)
        {
            //Retrieve all the necessary records from the local DB.
            //Run the query.
            return GetAllWorkOrders().Where(x => x.statusId == (byte)WorkOrderStatus.Unfinished
                                  && GetAllWorkOrderOperations().Any(y => y.equipmentId == p_equipmentId
                                                                        && y.workOrderNumber.ToLowerInvariant().Equals(x.workOrderNumber.ToLowerInvariant())
                                                                        && y.statusId == (byte)WorkOrderStatus.Unfinished)).FirstOrDefault();
        }
        /// <summary>
        /// Fetch inactive workorder based on equipment ids
        /// </summary>
        /// <param name="p_equipmentIds">Equipment Ids</param>
        /// <returns>The unfinished workorders of the equipment ids</returns>
        public List<WorkOrder> GetInactiveWorkOrderByEquipmentIds(List<int> p_equipmentIds)
        {
            //Retrieve all the necessary records from the local DB.
            //Run the query.
            return GetAllWorkOrders().Where(x => x.statusId == (byte)WorkOrderStatus.Unfinished
                                  && GetAllWorkOrderOperations().Any(y => p_equipmentIds.Contains(y.equipmentId)
                                                                        && y.workOrderNumber.ToLowerInvariant().Equals(x.workOrderNumber.ToLowerInvariant())
                                                                        && y.statusId == (byte)WorkOrderStatus.Unfinished)).ToList();
        }
        /// <summary>
        /// Fetch WorkOrder based on the given work order number
        /// </summary>
        /// <param name="p_workOrderNumber">Work Order Number</param>
        /// <returns>The work order based on work order number</returns>
        public WorkOrder GetWorkOrderByWorkOrderNumbers(string p_workOrderNumber)
        {
            // Returns the first work order whose number equals the argument ignoring case, or
            // null; a null argument throws when ToLowerInvariant is called on it.
            return GetAllWorkOrders().Where(y => y.workOrderNumber.ToLowerInvariant().Equals(p_workOrderNumber.ToLowerInvariant())).FirstOrDefault();
        }
        /// <summary>
        /// Fetch WorkOrderOperations based on the given work order number
        /// </summary>
        /// <param name="p_workOrderNumber">Work Order Number</param>
        /// <returns>The list of work order operations based on work order number</returns>
        public List<WorkOrderOperation> GetWorkOrderOperationByWorkOrderNumbers(string p_workOrderNumber)
        {
            // Returns every operation of the work order on all equipment and in all states,
            // matched case-insensitively; an unknown number gives an empty list.
            return (GetAllWorkOrderOperations().Where(y => y.workOrderNumber.ToLowerInvariant().Equals(p_workOrderNumber.ToLowerInvariant()))).ToList();
        }
        /// <summary>
        /// Fetch only one active workorder operation by equipment id and workorder number
        /// </summary>
        /// <param name="p_equipmentId">Equipment Id</param>
        /// <param name="p_workOrderNumber">Work Order Number</param>
        /// <returns>The active workorder operations based on equipment id and work order number</returns>
        public WorkOrderOperation GetActiveWorkOrderOperation(int p_equipmentId, string p_workOrderNumber)
        {
            // Combines a case-insensitive work order number match with the equipment and an Active
            // status; the first such operation is returned, or null.
            return (GetAllWorkOrderOperations().Where(y => y.workOrderNumber.ToLowerInvariant().Equals(p_workOrderNumber.ToLowerInvariant()) && y.equipmentId == p_equipmentId && y.statusId == (byte)WorkOrderStatus.Active)).FirstOrDefault();
        }
        /// <summary>
        /// Fetch a WorkOrder and WorkOrderOperation based on the given Work Order and Operation
        /// </summary>
        /// <param name="p_equipmentId">Equipment Id</param>
        /// <param name="p_workOrderNumber">Work Order Number</param>
        /// <param name="p_operationNumber">Work Order Operation</param>
        /// <returns>The Work Order and Operation based on equipment id, work order number and operation</returns>
        public WorkOrder GetActiveWorkOrderByEquipmentWorkOrderAndOperation(int p_equipmentId, string p_workOrderNumber, string p_operationNumber)
        {
            // Returns the work order only when an operation with this number exists on the given
            // equipment; the operation's status is not checked.
            var lstWorkOrderParent = GetWorkOrderByWorkOrderNumbers(p_workOrderNumber);
            WorkOrderOperation activeWorkOrderOperationByEquipmentId = null;

            if (lstWorkOrderParent != null)
            {
                activeWorkOrderOperationByEquipmentId = GetWorkOrderOperationByWorkOrderOperationNumber(p_workOrderNumber, p_operationNumber, p_equipmentId);
            }

            // Either missing piece makes the result null, so callers cannot tell an unknown work
            // order from an unknown operation.
            if (lstWorkOrderParent == null || activeWorkOrderOperationByEquipmentId == null)
            {
                lstWorkOrderParent = null;
            }

            return lstWorkOrderParent;
        }
        /// <summary>
        /// Fetch all WorkOrderOperation by workorder number and operation
        /// </summary>
        /// <param name="p_workOrderNumber">Work Order Number</param>
        /// <param name="p_workOrderOperationNumber">Work Order Operation Number</param>
        /// <returns>The list of workOrderOperation based on workorder number and operation</returns>
        public WorkOrderOperation GetWorkOrderOperationByWorkOrderOperationNumber(string p_workOrderNumber, string p_workOrderOperationNumber)
        {
            // Matches work order number and operation number case-insensitively on any equipment
            // and returns the first hit; used by the on-demand path where no equipment is given.
            return (GetAllWorkOrderOperations().Where(y => y.workOrderNumber.ToLowerInvariant().Equals(p_workOrderNumber.ToLowerInvariant())
                                                          && y.operation.ToLowerInvariant().Equals(p_workOrderOperationNumber.ToLowerInvariant()))).FirstOrDefault();
        }
        /// <summary>
        /// Fetch all WorkOrderOperation by workorder number and operation
        /// </summary>
        /// <param name="p_workOrderNumber">Work Order Number</param>
        /// <param name="p_workOrderOperationNumber">Work Order Operation Number</param>
        /// <param name="p_equipmentId">Equipment Id</param>
        /// <returns>The list of workOrderOperation based on workorder number and operation</returns>
        public WorkOrderOperation GetWorkOrderOperationByWorkOrderOperationNumber(string p_workOrderNumber, string p_workOrderOperationNumber, int p_equipmentId)
        {
            // Same match as the two-argument overload but restricted to one equipment; this is the
            // lookup SendWOClosed and SendWOConfirmPartCounts use.
            return (GetAllWorkOrderOperations().Where(y => y.workOrderNumber.ToLowerInvariant().Equals(p_workOrderNumber.ToLowerInvariant())
                                                          && y.operation.ToLowerInvariant().Equals(p_workOrderOperationNumber.ToLowerInvariant()) 
                                                          && y.equipmentId == p_equipmentId)).FirstOrDefault();
        }
        /// <summary>
        /// Fetch all active WorkOrderOperation by equipment id
        /// </summary>
        /// <param name="p_equipmentIds">Equipment Id</param>
        /// <returns>The list of workOrderOperation based on equipment id</returns>
        public List<WorkOrderOperation> GetActiveWorkOrderOperation(List<int> p_equipmentIds)
        {
            // Returns every Active operation whose equipment is in the list; an empty list of ids
            // gives an empty result.
            return (GetAllWorkOrderOperations().Where(y => p_equipmentIds.Contains(y.equipmentId) && y.statusId == (byte)WorkOrderStatus.Active)).ToList();
        }
        /// <summary>
        /// Fetch the current active work order operation based on equipment id
        /// </summary>
        /// <param name="p_equipmentId">Equipment Id</param>
        /// <returns>The active work order operation</returns>
        public WorkOrderOperation GetActiveWorkOrderOperation(int p_equipmentId)
        {
            // First Active operation on the equipment, from any work order; null when the
            // equipment has none.
            return (GetAllWorkOrderOperations().Where(y => p_equipmentId == y.equipmentId && y.statusId == (byte)WorkOrderStatus.Active)).FirstOrDefault();
        }
        /// <summary>
        /// Fetch the current active work order operation based on equipment id
        /// </summary>
        /// <param name="p_equipmentId">Equipment Id</param>
        /// <param name="p_partNumber">Part Number</param>
        /// <returns>The active work order operation</returns>
        public WorkOrderOperation GetActiveWorkOrderOperationByEquipmentId(int p_equipmentId, string p_partNumber)
        {
            //Retrieve from cache
            WorkOrderOperation myWorkOrderOperation = null;
            // The part number must equal the active work order's part number ignoring case;
            // otherwise null is returned, so part counts for a different part are not attributed
            // to this work order.
            WorkOrder myWorkOrder = GetActiveWorkOrderByEquipmentId(p_equipmentId);
            if (myWorkOrder != null && myWorkOrder.partNumber.ToLowerInvariant().Equals(p_partNumber.ToLowerInvariant()))
            {
                myWorkOrderOperation = GetActiveWorkOrderOperation(p_equipmentId, myWorkOrder.workOrderNumber);
            }

            //There should only be one WorkOrderOperation for this query. One Active.
            return myWorkOrderOperation;
        }

        /// <summary>
        /// Sync the WorkOrders and WorkOrderOperations in the REST to local db
        /// </summary>
        /// <param name="dxWorkOrders">Work Order list</param>
        /// <param name="dxWorkOrderOperations">Work Order Operation list</param>
        /// <returns></returns>
        public bool SyncWorkOrderAndOperations(List<WorkOrder> dxWorkOrders, List<WorkOrderOperation> dxWorkOrderOperations)
        {
            // Replaces the WorkOrder and WorkOrderOperation tables with the given lists inside one
            // transaction; on success the tables hold exactly the supplied rows.
            using (var db = GetOpenConnection())
            {
                var transaction = db.BeginTransaction();
                try
                {
                    // Deleting everything first makes this a full replacement: rows missing from
                    // the incoming list are removed, and a duplicate key in the list fails the
                    // insert and rolls back the delete too.
                    String sql = @"DELETE FROM [WorkOrder]";
                    db.Execute(sql, transaction: transaction);

                    // A null list throws here, which the catch turns into a rollback and a false
                    // result, leaving the previous rows in place.
                    foreach (WorkOrder workOrder in dxWorkOrders)
                    {
                        sql = @"INSERT INTO [WorkOrder] ([workOrderNumber], [workOrderDescription], [partNumber], [startTime], [dueDate], [buildQuantity], " +
                                                 @"[statusId]) VALUES (@workOrderNumber, @workOrderDescription, @partNumber, " +
                                                 @"@startTime, @dueDate, @buildQuantity, @statusId)";
                        var rowsAffected = db.Execute(sql, workOrder, transaction);
                    }

                    sql = @"DELETE FROM [WorkOrderOperation]";
                    db.Execute(sql, transaction: transaction);

                    foreach (WorkOrderOperation wo in dxWorkOrderOperations)
                    {
                        sql = @"INSERT INTO [WorkOrderOperation] ([equipmentId], [workOrderNumber], [operation], [partCountPerCycle], [goodParts], [scrapParts], [goodPartsNew], [scrapPartsNew], [startTime], [lastStartTime], [finishTime], [lastConfirmedTime], [projectedFinishTime], [ordinal], [statusId], [idealOperationTime], [operationTimeSourceId], [isProjectedFinishCalculated]) VALUES (@equipmentId, @workOrderNumber, @operation, @partCountPerCycle, @goodParts, @scrapParts, @goodPartsNew, @scrapPartsNew, @startTime, @lastStartTime, @finishTime, @lastConfirmedTime, @projectedFinishTime, @ordinal, @statusId, @idealOperationTime, @operationTimeSourceId, @isProjectedFinishCalculated)";
                        var rowsAffected = db.Execute(sql, wo, transaction);
                    }
                    // The caches are cleared before the commit; if the commit then fails, the next
                    // read simply reloads the rolled back, unchanged rows.
                    DataCache.ClearCache(DataCache.CachedType.WorkOrderList);
                    DataCache.ClearCache(DataCache.CachedType.WorkOrderOperationList);

                    transaction.Commit();
                    return true;

                }
                catch (Exception ex)
                {
                    // Errors are logged and the method falls through to return false; the using
                    // block closes the connection either way.
                    transaction.Rollback(); 
                    DXLogger.Exception(ex, "");
                }
            }
            return false;
        }
        /// <summary>
        /// Sync the work order projected operation in REST to local db
        /// </summary>
        /// <param name="dxWorkOrders">List of work order projected data</param>
        /// <returns></returns>
        public bool SyncWorkOrderProjectedFinish(List<WorkOrderProjectedFinishData> dxWorkOrders)
        {
            // Works only on the cached operation list; nothing is written to the database here.
            var lstCacheWooData = GetAllWorkOrderOperations();
            try
            {
                var isModified = false;
                // Only cached operations whose statusId equals 7 take a projected finish from the
                // incoming data; all others are left as they are.
                foreach(var dxWorkOrder in lstCacheWooData.Where(x=>x.statusId == 7))
                {
                   // An incoming row matches on equipment and on work order number and operation
                   // compared in upper case, so "wo1" and "WO1" are the same; the first match is
                   // used.
                   var lstWorkOrderOperation = dxWorkOrders.Where(
                                                        x => x.equipmentId == dxWorkOrder.equipmentId &&
                                                         x.workOrderNumber.ToUpperInvariant().Equals(dxWorkOrder.workOrderNumber.ToUpperInvariant()) &&
                                                         x.operation.ToUpperInvariant().Equals(dxWorkOrder.operation.ToUpperInvariant())).
                                                                                            FirstOrDefault();

                    if (lstWorkOrderOperation != null)
                    {
                        if (dxWorkOrder.projectedFinishTime != lstWorkOrderOperation.projectedFinishTime)
                        {
                            dxWorkOrder.projectedFinishTime = lstWorkOrderOperation.projectedFinishTime;
                            isModified = true;
                        }
                    }
                }
                // The list is handed back to the cache only if at least one projected finish time
                // changed, so an unchanged sync does no cache write.
                if (isModified)
                {
                    DataCache.UpdateList(DataCache.CachedType.WorkOrderOperationList, lstCacheWooData, false, 0);
                }
                return true;
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
            }
            return false;
        }
        /// <summary>
        /// Sync the WorkOrders identifier in REST to local db
        /// </summary>
        /// <param name="dxWorkOrdersIdentifier">List of Work Order Identifier</param>
        /// <returns></returns>
        public bool SyncWorkOrderIdentifier(List<WorkOrderIdentifier> dxWorkOrdersIdentifier)
        {
            // Replaces the WorkOrderIdentifier table with the given list in one transaction, in
            // the same delete-then-insert way as SyncWorkOrderAndOperations.
            using (var db = GetOpenConnection())
            {
                var transaction = db.BeginTransaction();
                try
                {
                    // Removing all rows first means identifiers absent from the incoming list
                    // disappear; a failing insert rolls the delete back.
                    String sql = @"DELETE FROM [WorkOrderIdentifier]";
                    db.Execute(sql, transaction: transaction);
                    var test = db.Query<WorkOrderIdentifier>("Select * from [WorkOrderIdentifier]").ToList();
                    foreach (WorkOrderIdentifier workOrderIdentifier in dxWorkOrdersIdentifier)
                    {
                        sql = @"INSERT INTO [WorkOrderIdentifier] ([workOrderIdentifierId], [identifier]) VALUES (@workOrderIdentifierId, @identifier)";
                        var rowsAffected = db.Execute(sql, workOrderIdentifier, transaction);
                    }

                    // Clearing the cache entry makes GetAllWorkOrderIdentifiers reload from the
                    // new rows on its next call.
                    DataCache.ClearCache(DataCache.CachedType.WorkOrderIdentifierList);

                    transaction.Commit();
                    return true;

                }
                catch (Exception ex)
                {
                    transaction.Rollback(); 
                    DXLogger.Exception(ex, "");
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the EquipmentWorkOrderData of Active, Inactive or All Work Orders based on Equipment Ids
        /// </summary>
        /// <param name="enumWOFilterType">Work Order Filter Type</param>
        /// <param name="p_parameterData">Equipment Ids (if WO Filter All Work Orders empty)</param>
        /// <returns>The equipment work order data which contains Active, Inactive or All Work OrderOperation</returns>
        public EquipmentWorkOrderData GetEquipmentWorkOrderData(WOFilterType enumWOFilterType, List<String> p_parameterData)
        {
            // Starts from an object with all three lists null, so a filter value the switch does
            // not handle returns an object with every list null.
            EquipmentWorkOrderData equipmentWorkOrderData = new EquipmentWorkOrderData();

            equipmentWorkOrderData.ActiveWorkOrders = null;
            equipmentWorkOrderData.InactiveWorkOrders = null;
            equipmentWorkOrderData.WorkOrders = null;

            List<WorkOrder> listOfWorkOrders = new List<WorkOrder>();
            DXLogger.Debug("GetEquipmentWorkOrderData - FilterType: " + enumWOFilterType.ToString() + " start");
            // AllWorkOrders and WorkOrderOnDemand replace the whole object; the Active and
            // Inactive cases fill one list and leave the other two null.
            switch (enumWOFilterType)
            {
                case WOFilterType.AllWorkOrders:
                    // The parameters are parsed as equipment ids; entries that are not integers
                    // are dropped rather than failing the call.
                    equipmentWorkOrderData = GetAllWorkOrdersData(getParameterForEquipmentIds(p_parameterData));
                    break;
                case WOFilterType.ActiveWorkOrders:
                    equipmentWorkOrderData.ActiveWorkOrders = GetActiveWorkOrdersData(getParameterForEquipmentIds(p_parameterData), GetAllWorkOrders());
                    break;
                case WOFilterType.InactiveWorkOrders:
                    equipmentWorkOrderData.InactiveWorkOrders = GetInactiveWorkOrderData(getParameterForEquipmentIds(p_parameterData), GetAllWorkOrders());
                    break;
                case WOFilterType.WorkOrderOnDemand:
                    // For this filter the parameters are not equipment ids but a work order number
                    // followed by an operation number.
                    equipmentWorkOrderData = GetAllWorkOrdersOnDemand(p_parameterData);

                    break;
            }
            DXLogger.Debug("GetEquipmentWorkOrderData - FilterType: " + enumWOFilterType.ToString() + " end");
            return equipmentWorkOrderData;
        }

        private List<int> getParameterForEquipmentIds (List<string> p_parameterData)
        {
            // Keeps only entries that parse as Int32, in their original order; for example ["12",
            // "abc", "7"] gives [12, 7]. A null list throws at the foreach.
            List<int> equipmentIds = new List<int>();
            int iResult;

            foreach (var property in p_parameterData)
            {
                if (Int32.TryParse(property, out iResult))
                {
                    equipmentIds.Add(iResult);
                }
            }

            return equipmentIds;
        }
        /// <summary>
        /// Fetch all workorder and operation from the db based on equipment ids
        /// </summary>
        /// <param name="p_equipmentIds">Equipment Ids</param>
        /// <returns>All current active and inactive work orders and operations</returns>
        private EquipmentWorkOrderData GetAllWorkOrdersData (List<int> p_equipmentIds)
        {
            // With no equipment ids the new object is returned straight away, before its lists are
            // set to null.
            EquipmentWorkOrderData equipmentWorkOrderData = new EquipmentWorkOrderData();
            // An input where every entry failed to parse lands here too, since the parsed list is
            // then empty.
            if (p_equipmentIds.Count == 0)
                return equipmentWorkOrderData;

            equipmentWorkOrderData.ActiveWorkOrders = null;
            equipmentWorkOrderData.InactiveWorkOrders = null;
            equipmentWorkOrderData.WorkOrders = null;

            var lstWorkOrders = GetAllWorkOrders();
            equipmentWorkOrderData.ActiveWorkOrders = GetActiveWorkOrdersData(p_equipmentIds, lstWorkOrders);
            equipmentWorkOrderData.InactiveWorkOrders = GetInactiveWorkOrderData(p_equipmentIds, lstWorkOrders);

            // Both lists are ordered by equipment id, then work order number, then ordinal, the
            // same keys the two helper methods sort by.
            equipmentWorkOrderData.ActiveWorkOrders = equipmentWorkOrderData.ActiveWorkOrders.OrderBy(x => x.EquipmentId).
                                                                                                ThenBy(x=>x.WorkOrderNumber).
                                                                                                ThenBy(x => x.Ordinal).ToList();
            equipmentWorkOrderData.InactiveWorkOrders = equipmentWorkOrderData.InactiveWorkOrders.OrderBy(x => x.EquipmentId).
                                                                                                    ThenBy(x => x.WorkOrderNumber).
                                                                                                    ThenBy(x => x.Ordinal).ToList();


            return equipmentWorkOrderData;
        }
        /// <summary>
        /// Fetch all inactive workorders and operations from the db based on equipment ids
        /// </summary>
        /// <param name="p_equipmentIds">Equipment Ids</param>
        /// <returns>List of All Inactive Work Order Operation</returns>
        public List<EquipmentCurrentWorkOrderData> GetInactiveWorkOrderData(List<int> p_equipmentIds, List<WorkOrder> lstWorkOrders)
        {
            // Returns an empty list when there are no equipment ids or no work orders, so callers
            // never get null from this method.
            List<EquipmentCurrentWorkOrderData> lstEquipmentCurrentWorkOrderData = new List<EquipmentCurrentWorkOrderData>();
            if (p_equipmentIds.Count == 0 || lstWorkOrders.Count == 0)
                return lstEquipmentCurrentWorkOrderData;

            foreach (var workOrder in lstWorkOrders)
            {
                // Per work order, keeps its operations that are Unfinished and belong to one of
                // the requested equipment; one output row is produced per such operation.
                var lstWorkOrderOperation = GetWorkOrderOperationByWorkOrderNumbers(workOrder.workOrderNumber).Where(x => x.statusId == (byte)WorkOrderStatus.Unfinished && p_equipmentIds.Contains(x.equipmentId)).ToList();
                foreach (var workOrderOperation in lstWorkOrderOperation)
                {
                    EquipmentCurrentWorkOrderData equipmentCurrentWorkOrderData = new EquipmentCurrentWorkOrderData();
                    equipmentCurrentWorkOrderData.EquipmentId = workOrderOperation.equipmentId;
                    equipmentCurrentWorkOrderData.WorkOrderNumber = workOrder.workOrderNumber;
                    equipmentCurrentWorkOrderData.Operation = workOrderOperation.operation;
                    equipmentCurrentWorkOrderData.PartNumber = workOrder.partNumber;
                    equipmentCurrentWorkOrderData.BuildQuantity = workOrder.buildQuantity;
                    equipmentCurrentWorkOrderData.ScheduleStart = workOrder.startTime;
                    equipmentCurrentWorkOrderData.DueDate = workOrder.dueDate;
                    equipmentCurrentWorkOrderData.StartTime = workOrderOperation.startTime;
                    equipmentCurrentWorkOrderData.FinishTime = workOrderOperation.finishTime;

                    equipmentCurrentWorkOrderData.Ordinal = workOrderOperation.ordinal;
                    // For unfinished operations the part counts are left null rather than zero,
                    // and last confirmed and projected finish times are not set at all.
                    equipmentCurrentWorkOrderData.GoodPartsConfirmed = null;
                    equipmentCurrentWorkOrderData.GoodPartsNew = null;
                    equipmentCurrentWorkOrderData.GoodPartsToConfirm = null;

                    equipmentCurrentWorkOrderData.ScrapPartsConfirmed = null;
                    equipmentCurrentWorkOrderData.ScrapPartsNew = null;
                    equipmentCurrentWorkOrderData.ScrapPartsToConfirm = null;


                    lstEquipmentCurrentWorkOrderData.Add(equipmentCurrentWorkOrderData);
                }
            }
            lstEquipmentCurrentWorkOrderData = lstEquipmentCurrentWorkOrderData.OrderBy(x => x.EquipmentId).
                                                                                ThenBy(x => x.WorkOrderNumber).
                                                                                ThenBy(x => x.Ordinal).ToList();

            return lstEquipmentCurrentWorkOrderData;
        }
        /// <summary>
        /// Fetch all active workorders and operations from the db based on equipment ids
        /// </summary>
        /// <param name="p_equipmentIds">Equipment Ids</param>
        /// <returns>List of All Active Work Order Operation</returns>
        public List<EquipmentCurrentWorkOrderData> GetActiveWorkOrdersData(List<int> p_equipmentIds, List<WorkOrder> lstWorkOrders)
        {
            // Returns an empty list for no equipment ids or no work orders, never null.
            List<EquipmentCurrentWorkOrderData> lstEquipmentCurrentWorkOrderData = new List<EquipmentCurrentWorkOrderData>();
            if (p_equipmentIds.Count == 0 || lstWorkOrders.Count == 0)
                return lstEquipmentCurrentWorkOrderData;

            foreach (var workOrder in lstWorkOrders)
            {
                var lstWorkOrderOperation = GetWorkOrderOperationByWorkOrderNumbers(workOrder.workOrderNumber).Where(x => x.statusId == (byte)WorkOrderStatus.Active && p_equipmentIds.Contains(x.equipmentId)).ToList();
                foreach (var workOrderOperation in lstWorkOrderOperation)
                {
                    EquipmentCurrentWorkOrderData equipmentCurrentWorkOrderData = new EquipmentCurrentWorkOrderData();
                    equipmentCurrentWorkOrderData.EquipmentId = workOrderOperation.equipmentId;
                    equipmentCurrentWorkOrderData.WorkOrderNumber = workOrder.workOrderNumber;
                    equipmentCurrentWorkOrderData.Operation = workOrderOperation.operation;
                    equipmentCurrentWorkOrderData.PartNumber = workOrder.partNumber;
                    equipmentCurrentWorkOrderData.BuildQuantity = workOrder.buildQuantity;
                    equipmentCurrentWorkOrderData.ScheduleStart = workOrder.startTime;
                    equipmentCurrentWorkOrderData.DueDate = workOrder.dueDate;
                    equipmentCurrentWorkOrderData.StartTime = workOrderOperation.startTime;
                    equipmentCurrentWorkOrderData.FinishTime = workOrderOperation.finishTime;
                    equipmentCurrentWorkOrderData.LastConfirmedTime = workOrderOperation.lastConfirmedTime;
                    equipmentCurrentWorkOrderData.ProjectedFinishTime = workOrderOperation.projectedFinishTime;
                    equipmentCurrentWorkOrderData.Ordinal = workOrderOperation.ordinal;

                    // A null stored count becomes 0 in the output; for example goodParts null and
                    // goodPartsNew 5 give GoodPartsConfirmed 0 and GoodPartsNew 5.
                    equipmentCurrentWorkOrderData.GoodPartsConfirmed = workOrderOperation.goodParts.HasValue ? workOrderOperation.goodParts.Value : 0;
                    equipmentCurrentWorkOrderData.ScrapPartsConfirmed = workOrderOperation.scrapParts.HasValue ? workOrderOperation.scrapParts.Value : 0;
                    equipmentCurrentWorkOrderData.GoodPartsNew = workOrderOperation.goodPartsNew.HasValue ? workOrderOperation.goodPartsNew.Value : 0;
                    equipmentCurrentWorkOrderData.ScrapPartsNew = workOrderOperation.scrapPartsNew.HasValue ? workOrderOperation.scrapPartsNew.Value : 0;
                    // The counts to confirm mirror the new counts, so the example above also shows
                    // GoodPartsToConfirm 5.
                    equipmentCurrentWorkOrderData.GoodPartsToConfirm = equipmentCurrentWorkOrderData.GoodPartsNew;
                    equipmentCurrentWorkOrderData.ScrapPartsToConfirm = equipmentCurrentWorkOrderData.ScrapPartsNew;

                    lstEquipmentCurrentWorkOrderData.Add(equipmentCurrentWorkOrderData);
                }
            }
            // Sorted by equipment id, then work order number, then ordinal so rows for one machine
            // and one work order are adjacent and in operation order.
            lstEquipmentCurrentWorkOrderData = lstEquipmentCurrentWorkOrderData.OrderBy(x => x.EquipmentId).
                                                                                ThenBy(x=>x.WorkOrderNumber).
                                                                                ThenBy(x=>x.Ordinal).ToList();
            return lstEquipmentCurrentWorkOrderData;
        }
        /// <summary>
        /// Fetch all workorders and operations from the db based on workorder and operation
        /// </summary>
        /// <param name="p_workOrder">Work Order</param>
        /// <param name="p_workOrderOperation">Work Order Operation</param>
        /// <returns>All current active or inactive work orders and operations</returns>
        public List<EquipmentCurrentWorkOrderData> GetWorkOrdersDataOnDemand(WorkOrder p_workOrder, WorkOrderOperation p_workOrderOperation)
        {
            // Builds a one-element list for a work order and operation the caller already found;
            // either argument being null throws on its first read.
            List<EquipmentCurrentWorkOrderData> lstEquipmentCurrentWorkOrderData = new List<EquipmentCurrentWorkOrderData>();


            EquipmentCurrentWorkOrderData equipmentCurrentWorkOrderData = new EquipmentCurrentWorkOrderData();
            equipmentCurrentWorkOrderData.EquipmentId = p_workOrderOperation.equipmentId;
            equipmentCurrentWorkOrderData.WorkOrderNumber = p_workOrder.workOrderNumber;
            equipmentCurrentWorkOrderData.Operation = p_workOrderOperation.operation;
            equipmentCurrentWorkOrderData.PartNumber = p_workOrder.partNumber;
            equipmentCurrentWorkOrderData.BuildQuantity = p_workOrder.buildQuantity;
            equipmentCurrentWorkOrderData.ScheduleStart = p_workOrder.startTime;
            equipmentCurrentWorkOrderData.DueDate = p_workOrder.dueDate;
            equipmentCurrentWorkOrderData.StartTime = p_workOrderOperation.startTime;
            equipmentCurrentWorkOrderData.FinishTime = p_workOrderOperation.finishTime;
            equipmentCurrentWorkOrderData.LastConfirmedTime = p_workOrderOperation.lastConfirmedTime;
            equipmentCurrentWorkOrderData.Ordinal = p_workOrderOperation.ordinal;

            // The status copied here is the work order's status, not the operation's.
            equipmentCurrentWorkOrderData.StatusId = p_workOrder.statusId;


            //Confirmed counts are good and scrap parts quantity
            equipmentCurrentWorkOrderData.GoodPartsConfirmed = p_workOrderOperation.goodParts.HasValue ? p_workOrderOperation.goodParts.Value : 0;
            equipmentCurrentWorkOrderData.ScrapPartsConfirmed = p_workOrderOperation.scrapParts.HasValue ? p_workOrderOperation.scrapParts.Value : 0;

            //To Confirm counts are good and scrap parts quantity
            //New is the ones that need to be confirmed first
            equipmentCurrentWorkOrderData.GoodPartsNew = p_workOrderOperation.goodPartsNew.HasValue ? p_workOrderOperation.goodPartsNew.Value : 0;
            equipmentCurrentWorkOrderData.ScrapPartsNew = p_workOrderOperation.scrapPartsNew.HasValue ? p_workOrderOperation.scrapPartsNew.Value : 0;

            equipmentCurrentWorkOrderData.GoodPartsToConfirm = equipmentCurrentWorkOrderData.GoodPartsNew;
            equipmentCurrentWorkOrderData.ScrapPartsToConfirm = equipmentCurrentWorkOrderData.ScrapPartsNew;

            lstEquipmentCurrentWorkOrderData.Add(equipmentCurrentWorkOrderData);


            return lstEquipmentCurrentWorkOrderData;
        }

        /// <summary>
        /// Fetch the current workorder and operation details for the given equipment ids
        /// </summary>
        /// <param name="p_equipmentIds">To only include work order operations that are mapped to the equipment areas</param>
        /// <param name="p_partNumberData">Current equipment data (not used)</param>
        /// <returns>The active work order operations of the equipment ids</returns>
        public List<EquipmentCurrentWorkOrderData> GetEquipmentCurrentWorkOrderData(int[] p_equipmentIds, List<ACurrentEquipmentData> p_partNumberData)
        {
            // Only active work orders and active operations on the given equipment are reported;
            // the second argument is not read.
            List<int> equipmentIds = p_equipmentIds.ToList();

            List<EquipmentCurrentWorkOrderData> lstEquipmentCurrentWorkOrderData = new List<EquipmentCurrentWorkOrderData>();

            var listOfWorkOrderOperations = new List<WorkOrderOperation>();

            // Both lists are computed once up front and then joined in memory, instead of
            // filtering the cache per work order.
            List<WorkOrder> lstWorkOrders = GetActiveWorkOrderByEquipmentIds(equipmentIds);
            listOfWorkOrderOperations = GetActiveWorkOrderOperation(equipmentIds);

            debugCache(0, "GetEquipmentCurrentWorkOrderData");
            foreach (var workOrder in lstWorkOrders)
            {
                // This join compares work order numbers with ==, so it is exact and
                // case-sensitive, unlike most lookups in this class.
                var lstWorkOrderOperation = listOfWorkOrderOperations.Where(x => x.workOrderNumber == workOrder.workOrderNumber).ToList();
                foreach (var workOrderOperation in lstWorkOrderOperation)
                {

                    EquipmentCurrentWorkOrderData equipmentCurrentWorkOrderData = new EquipmentCurrentWorkOrderData();
                    equipmentCurrentWorkOrderData.EquipmentId = workOrderOperation.equipmentId;
                    equipmentCurrentWorkOrderData.WorkOrderNumber = workOrder.workOrderNumber;
                    equipmentCurrentWorkOrderData.Operation = workOrderOperation.operation;
                    equipmentCurrentWorkOrderData.PartNumber = workOrder.partNumber;
                    equipmentCurrentWorkOrderData.BuildQuantity = workOrder.buildQuantity;
                    equipmentCurrentWorkOrderData.DueDate = workOrder.dueDate;
                    equipmentCurrentWorkOrderData.Ordinal = workOrderOperation.ordinal;
                    equipmentCurrentWorkOrderData.LastConfirmedTime = workOrderOperation.lastConfirmedTime;
                    equipmentCurrentWorkOrderData.ProjectedFinishTime = workOrderOperation.projectedFinishTime;

                    equipmentCurrentWorkOrderData.GoodPartsConfirmed = workOrderOperation.goodParts.HasValue ? workOrderOperation.goodParts.Value : 0;
                    equipmentCurrentWorkOrderData.ScrapPartsConfirmed = workOrderOperation.scrapParts.HasValue ? workOrderOperation.scrapParts.Value : 0;
                    equipmentCurrentWorkOrderData.GoodPartsNew = workOrderOperation.goodPartsNew.HasValue ? workOrderOperation.goodPartsNew.Value : 0;
                    equipmentCurrentWorkOrderData.ScrapPartsNew = workOrderOperation.scrapPartsNew.HasValue ? workOrderOperation.scrapPartsNew.Value : 0;
                    equipmentCurrentWorkOrderData.GoodPartsToConfirm = equipmentCurrentWorkOrderData.GoodPartsNew;
                    equipmentCurrentWorkOrderData.ScrapPartsToConfirm = equipmentCurrentWorkOrderData.ScrapPartsNew;

                    // The helper's verdict on start time, projected finish, the value 60 and the
                    // current time sets isProjectedFinishCalculated on the operation object itself
                    // to 1 or 0.
                    workOrderOperation.isProjectedFinishCalculated = WorkOrderHelper.IsWorkOrderOperationInALimit(workOrderOperation.startTime, workOrderOperation.projectedFinishTime, 60, DateTimeOffset.Now) ? (byte)1 : (byte)0;
                    equipmentCurrentWorkOrderData.ProjectedFinishMessage = workOrderOperation.isProjectedFinishCalculated == 1 ? null : "WorkOrderOperationProjectedFinish.Message";

                    // When the flag is 0 the message field carries the fixed text and the
                    // projected finish time is cleared, so a row never shows both.
                    if (equipmentCurrentWorkOrderData.ProjectedFinishMessage != null)
                    {
                        equipmentCurrentWorkOrderData.ProjectedFinishTime = null;
                    }

                    lstEquipmentCurrentWorkOrderData.Add(equipmentCurrentWorkOrderData);
                }
            }
            lstEquipmentCurrentWorkOrderData = lstEquipmentCurrentWorkOrderData.OrderBy(x => x.EquipmentId).
                                                                                    ThenBy(x => x.WorkOrderNumber).
                                                                                    ThenBy(x => x.Ordinal).ToList();
            return lstEquipmentCurrentWorkOrderData;
        }
        /// <summary>
        /// Returns the Work Order Indentifier for the given Work Order Identifier
        /// </summary>
        /// <param name="p_workOrderIdentifier">Work Order Identifier</param>
        /// <returns>Returns the Identifier from the local data</returns>
        public string GetWorkOrderIdentifier(WorkOrderIdentifiers p_workOrderIdentifier)
        {
            // The enum value is cast to int and compared with workOrderIdentifierId; an unknown id
            // yields an empty string, not null.
            var workOrderIdetifier = GetAllWorkOrderIdentifiers().Where(x => x.workOrderIdentifierId == (int)p_workOrderIdentifier).FirstOrDefault();
            string strIdentifier = string.Empty;

            if (workOrderIdetifier != null)
            {
                strIdentifier = workOrderIdetifier.identifier;
            }

            return strIdentifier;
        }
        /// <summary>
        /// Determine if there is an active workorder for the provided equipment id
        /// </summary>
        /// <param name="p_equipmentId">The equipment id</param>
        /// <returns>A copy of the active workorder, or null if there is none</returns>
        public WorkOrder IsWorkOrderActive(int p_equipmentId)
        {
            // Returns the result of Clone rather than the instance found in the cached list, or
            // null when the equipment has no active work order.
            var workorder = GetActiveWorkOrderByEquipmentId(p_equipmentId);
            if (workorder != null)
            {
                return (WorkOrder)workorder.Clone();
            }
            return null;
        }

        /// <summary>
        /// Check if the WO in the provided info is the current active work order and operation
        /// </summary>
        /// <param name="p_currentWorkOrderActive">The current work order</param>
        /// <param name="p_equipmentId">The equipment ID</param>
        /// <param name="p_workOrderNumber">The work order number</param>
        /// <param name="p_workOrderOperationNumber">They operation number</param>
        /// <returns>True if the provided work order and operation are the current active ones</returns>
        public bool IsCurrentWorkOrderActive(WorkOrder p_currentWorkOrderActive, int p_equipmentId, string p_workOrderNumber, string p_workOrderOperationNumber)
        {
            // Stays false unless every check below passes.
            bool woIsActiveAndHaveNos = false;
            var workorder = GetAllWorkOrders().Where(x => x.workOrderNumber.ToLowerInvariant().Equals(p_workOrderNumber.ToLowerInvariant())).
                                                                                    FirstOrDefault();
            WorkOrderOperation workOrderOperation = null;
            if (workorder != null)
            {
                // The operation must be on this equipment and belong to the found work order; its
                // number is matched ignoring case, its status is not checked.
                workOrderOperation = GetAllWorkOrderOperations().Where(x => x.equipmentId == p_equipmentId &&
                                                                             x.workOrderNumber == workorder.workOrderNumber &&
                                                                             x.operation.ToLowerInvariant().Equals(p_workOrderOperationNumber.ToLowerInvariant())).
                                                                                                                FirstOrDefault();
            }

            // The work order itself must be Active; an operation that exists but belongs to a
            // non-active work order gives false.
            if (workorder != null && workOrderOperation != null && workorder.statusId == (byte)WorkOrderStatus.Active)
            {
                // The caller's current work order must not be null here; its number is used to
                // find the active operation on this equipment.
                var activeWorkOrderOperation = GetActiveWorkOrderOperation(p_equipmentId, p_currentWorkOrderActive.workOrderNumber);

                if (activeWorkOrderOperation != null)
                {
                    // True only when the requested work order is the caller's current one and the
                    // requested operation equals the active operation's number with exact,
                    // case-sensitive comparisons.
                    woIsActiveAndHaveNos = workorder.workOrderNumber == p_currentWorkOrderActive.workOrderNumber &&
                                            workOrderOperation.operation == activeWorkOrderOperation.operation;
                }
            }
            return woIsActiveAndHaveNos;
        }
        /// <summary>
        /// Set the workorder to active (job start)
        /// </summary>
        /// <param name="p_equipmentId">Equipment Id</param>
        /// <param name="p_workOrderNumber">Work Order Number</param>
        /// <param name="p_workOrderOperationNumber">Work Order Operation Number</param>
        /// <returns>The final state of the Work Order.</returns>
        public WorkOrder SendWOStart(int p_equipmentId, string p_workOrderNumber, string p_workOrderOperationNumber)
        {
            // Makes sure the work order and the operation exist before lookup; this can throw
            // CParameterException, which is not caught here and reaches the caller.
            createWorkOrderAndOperation(p_equipmentId, p_workOrderNumber, p_workOrderOperationNumber);


            // Looked up again from the cache so the objects changed below are the cached
            // instances.
            var workOrder = GetAllWorkOrders().Where(x => x.workOrderNumber.ToLowerInvariant().Equals(p_workOrderNumber.ToLowerInvariant())).
                                                                                FirstOrDefault();

            WorkOrderOperation workorderoperation = null;
            if (workOrder != null)
            {
                workorderoperation = GetAllWorkOrderOperations().Where(x => x.equipmentId == p_equipmentId &&
                                                                            x.workOrderNumber == workOrder.workOrderNumber &&
                                                                            x.operation.ToLowerInvariant().Equals(p_workOrderOperationNumber.ToLowerInvariant())).
                                                                            FirstOrDefault();
            }
            if (workOrder != null && workorderoperation != null)
            {
                //update and send
                DateTime now = DateTime.Now;
                // Both the work order and the operation are set Active; the action code 1 on the
                // event marks a start, while the end and close actions send 0.
                byte status = (byte)WorkOrderStatus.Active;
                byte statusAction = (byte)1;
                workOrder.statusId = status;
                workorderoperation.statusId = status;
                // The first start time is kept across restarts; lastStartTime is refreshed on
                // every start, so after a stop and restart startTime is the original start and
                // lastStartTime the latest.
                if (workorderoperation.startTime == null)
                {
                    workorderoperation.startTime = now;
                }
                workorderoperation.lastStartTime = now;
                // The active user of the equipment supplies the user id on the event.
                var userId = UserDB.GetActiveUserByEquipmentId(p_equipmentId, true).userId;
                var wo = new WorkOrderOperationEvent
                {
                    EquipmentId = p_equipmentId,
                    WorkOrderNumber = workOrder.workOrderNumber,
                    WorkOrderOperation = workorderoperation.operation,
                    PartNumber = workOrder.partNumber,
                    timeStamp = now,
                    StatusAction = statusAction,
                    UserId = userId,
                    StatusId = status,
                    WorkOrderOperationStatusId = (byte)workorderoperation.statusId,
                };
                // The event is queued before the cache is updated, using the already changed
                // objects.
                UploadQueueHelper.InsertRequest(wo);


                if (workOrder != null)
                {
                    DataCache.UpdateItem(DataCache.CachedType.WorkOrderList, workOrder);
                }

                if (workorderoperation != null)
                {
                    DataCache.UpdateItem(DataCache.CachedType.WorkOrderOperationList, workorderoperation);
                }

                // The ideal time list is matched on equipment and exact part number; the first
                // match is used.
                var idealTime = IdealTimeDB.GetAllIdealTime().Where(x => x.equipmentId == p_equipmentId && x.partNumber == workOrder.partNumber).FirstOrDefault();

                if (idealTime != null)
                {
                    // Nothing happens unless both an ideal time record and an operation ideal time
                    // exist; a null operation value never overwrites the stored ideal time.
                    if (workorderoperation.idealOperationTime != null)
                    {
                        if (workorderoperation.idealOperationTime != idealTime.operationTime)
                        {
                            // The operation's ideal time flows back into the ideal time record,
                            // the opposite direction to UpdateIdealOperationTime; the record is
                            // cached and the change is passed to AddIdealTimeUpdate as a string.
                            idealTime.operationTime = workorderoperation.idealOperationTime;
                            DataCache.UpdateItem(DataCache.CachedType.IdealTimeList, idealTime);
                            IdealTimeDB.AddIdealTimeUpdate(p_equipmentId, workOrder.partNumber, workorderoperation.idealOperationTime.ToString(), IdealTimeDB.IDEAL_TIME_OPERATION, false);
                        }
                    }
                }
            }
            // When the order is not found, null is returned.
            return workOrder == null ? null : (WorkOrder)workOrder.Clone();
        }

        private void createWorkOrderAndOperation(int p_equipmentId, string p_workOrderNumber, string p_workOrderOperationNumber)
        {
            // Steps run in order: resolve or create the work order, then create the operation if
            // it is missing, then cache and queue both through AddWorkOrderNoToDB.
            String strErrorMessage = string.Empty;

            //If it does not exist, add it to the local Data For Work Order
            WorkOrder myWorkOrderToAdd = null;
            // An unknown work order can only be created when the equipment currently has an active
            // part and the number matches a configured work order format.
            if (isWorkOrderExists(p_workOrderNumber) == false)
            {
                var currentEquipPartDetails = PartDB.GetCurrentEquipmentPart(p_equipmentId);
                // currentlyActive must equal 1; a missing part record or any other value throws
                // CParameterException.
                if (currentEquipPartDetails != null && currentEquipPartDetails.currentlyActive == (byte)1)
                {
                    if (isWorkOrderValidFormat(p_workOrderNumber) == true)
                    {
                        String strCurrentActivePart = currentEquipPartDetails.partNumber;
                        // A new work order takes the equipment's current part number, a fixed
                        // description and an Active status; it is not written anywhere until
                        // AddWorkOrderNoToDB runs below.
                        myWorkOrderToAdd = new WorkOrder()
                        {
                            workOrderNumber = p_workOrderNumber,
                            workOrderDescription = "Added by DX Service",
                            partNumber = currentEquipPartDetails.partNumber,
                            statusId = (byte)WorkOrderStatus.Active
                        };
                    }
                    else
                    {
                        CParameterException cpe = new CParameterException("SendWOStart - Work Order is not in a valid format: " + p_workOrderNumber);
                        throw cpe;
                    }
                }
                else
                {
                    CParameterException cpe = new CParameterException("SendWOStart - Can't add a Work Order without active Part Number");
                    throw cpe;
                }
            }
            else
            {
                // For an existing number the cached work order is reused, so AddWorkOrderNoToDB
                // receives that instance again when a new operation is added.
                myWorkOrderToAdd = GetWorkOrderByWorkOrderNumbers(p_workOrderNumber);
            }

            // An existing operation for this equipment, work order and operation leaves everything
            // untouched, so repeated starts add nothing.
            if (isWorkOrderOperationExists(p_equipmentId, myWorkOrderToAdd, p_workOrderNumber, p_workOrderOperationNumber) == false)
            {
                // A new operation starts Active with one part per cycle and ordinal 0; counts and
                // times stay unset until the start logic fills startTime.
                WorkOrderOperation myWorkOrderOperationToAdd = new WorkOrderOperation()
                {
                    workOrderNumber = p_workOrderNumber,
                    equipmentId = p_equipmentId,
                    operation = p_workOrderOperationNumber,
                    partCountPerCycle = 1,
                    ordinal = 0,
                    statusId = (byte)WorkOrderStatus.Active
                };
                AddWorkOrderNoToDB(myWorkOrderToAdd, myWorkOrderOperationToAdd);
            }
        }

        private void debugCache(int p_equipmentId, string location)
        {
        }

        private bool isWorkOrderValidFormat(string p_workOrderNumber)
        {
            // Loads the ItemFormat rows for the work order item type straight from the database on
            // every call and lets PartNumberHelper decide whether the number fits any of them.
            using (var sqlConnection = GetOpenConnection())
            {
                var strQuery = "Select * from ItemFormat where itemType=@type";
                var listItemFormat = sqlConnection.Query<ItemFormat>(strQuery, new { type = (byte)ItemTypes.WorkOrder }).ToList();
                var validWorkOrder = PartNumberHelper.IsPartNumberFormatValid(listItemFormat, p_workOrderNumber);
                if (validWorkOrder == true)
                {
                    return true;
                }
                return false;
            }
        }

        private bool isWorkOrderExists(string p_workOrderNumber)
        {
            // True when a cached work order matches the number ignoring case.
            if (GetAllWorkOrders().Where(x => x.workOrderNumber.ToLowerInvariant().Equals(p_workOrderNumber.ToLowerInvariant())).
                                                                                FirstOrDefault() == null)
            {
                return false;
            }
            return true;
        }

        private bool isWorkOrderOperationExists(int p_equipmentId, WorkOrder p_workOrderToAdd, string p_workOrderNumber, string p_workOrderOperationNumber)
        {

            // True when a cached operation matches equipment, work order number and operation
            // number, both numbers ignoring case.
            if (GetAllWorkOrderOperations().Where(x => x.equipmentId == p_equipmentId &&
                                                        x.workOrderNumber.ToLowerInvariant().Equals(p_workOrderNumber.ToLowerInvariant()) &&
                                                        x.operation.ToLowerInvariant().Equals(p_workOrderOperationNumber.ToLowerInvariant())).
                                                                                FirstOrDefault() == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds the provided quantity to good parts new
        /// </summary>
        /// <param name="p_equipmentId">Equipment Id</param>
        /// <param name="p_partNumber">Part Number</param>
        /// <param name="p_quantity">Quantity (Good Parts)</param>
        public void AddGoodPartsNew(int p_equipmentId, String p_partNumber, int p_quantity) {
            // When no active operation matches the equipment and part, the helper receives null
            // and the quantity is dropped.
            var workOrderOperation = GetActiveWorkOrderOperationByEquipmentId(p_equipmentId, p_partNumber);
            updateWorkOrderOperationNew(workOrderOperation, p_quantity, PartCountTypes.Good);
        }
        /// <summary>
        /// Adds the provided quantity to scrap parts new
        /// </summary>
        /// <param name="p_equipmentId">Equipment Id</param>
        /// <param name="p_partNumber">Part Number</param>
        /// <param name="p_quantity">Quantity (Scrap Parts)</param>
        public void AddScrapPartsNew(int p_equipmentId, String p_partNumber, int p_quantity) {
            // Same path as AddGoodPartsNew, feeding the scrap counter instead.
            var workOrderOperation = GetActiveWorkOrderOperationByEquipmentId(p_equipmentId, p_partNumber);
            updateWorkOrderOperationNew(workOrderOperation, p_quantity, PartCountTypes.Scrap);
        }
        /// <summary>
        /// Adds the quantity to the new count of the given part type
        /// and updates the operation in the cache
        /// </summary>
        /// <param name="workOrderOperation">Work Order Operation</param>
        /// <param name="p_quantity">Quantity</param>
        /// <param name="p_partCountTypes">Part Count Type</param>
        private void updateWorkOrderOperationNew(WorkOrderOperation workOrderOperation, int p_quantity, PartCountTypes p_partCountTypes)
        {
            // A null operation does nothing; otherwise the chosen counter grows by the quantity
            // and the operation goes back to the cache.
            int iResult = 0;
            if (workOrderOperation != null)
            {
                if (p_partCountTypes == PartCountTypes.Good)
                {
                    // A null counter counts as 0: goodPartsNew null plus 3 gives 3, and a later
                    // call with 2 gives 5; a negative quantity lowers the count.
                    iResult = workOrderOperation.goodPartsNew == null ? 0 : workOrderOperation.goodPartsNew.Value;
                    workOrderOperation.goodPartsNew = iResult + p_quantity;
                }
                if (p_partCountTypes == PartCountTypes.Scrap)
                {
                    iResult = workOrderOperation.scrapPartsNew == null ? 0 : workOrderOperation.scrapPartsNew.Value;
                    workOrderOperation.scrapPartsNew = iResult + p_quantity;
                }

                // Only the cache is updated; no event is queued, and these new counts are later
                // folded into the confirmed totals by SendWOConfirmPartCounts.
                DataCache.UpdateItem(DataCache.CachedType.WorkOrderOperationList, workOrderOperation);
            }
        }
        /// <summary>
        /// Send the end time of a work order
        /// </summary>
        /// <param name="p_equipmentId"></param>
        /// <param name="p_dtNow"></param>
        /// <returns></returns>
        public WorkOrder SendWOEnd(int p_equipmentId, DateTime? p_dtNow = null)
        {
            // Ends the active operation of the equipment's active work order, if both exist.
            WorkOrder lstWorkOrders = null;

            WorkOrderOperation lstWorkOrderOperations = null;
            lstWorkOrders = GetActiveWorkOrderByEquipmentId(p_equipmentId);

            if (lstWorkOrders != null)
            {
                // Only the active operation of this equipment on that work order is looked up;
                // other equipment working on the same order is not touched.
                lstWorkOrderOperations = GetActiveWorkOrderOperation(p_equipmentId, lstWorkOrders.workOrderNumber);
            }




            if (lstWorkOrders != null && lstWorkOrderOperations != null)
            {

                // True when the work order has at most one Active operation, which is normally the
                // one being ended now.
                var hasActive = IsWorkOrderWithActiveOperations(lstWorkOrders.workOrderNumber);
                // The given time is used when supplied; otherwise the current local time becomes
                // the finish time.
                DateTime finishTime = p_dtNow != null ? p_dtNow.GetValueOrDefault() : DateTime.Now;
                byte workOrderStatus = (byte)WorkOrderStatus.Active;
                // If this was the only active operation the work order becomes Unfinished; with
                // two or more Active operations, for example on two machines, it stays Active.
                if (hasActive)
                {
                    workOrderStatus = (byte)WorkOrderStatus.Unfinished;
                }

                byte statusAction = 0;
                lstWorkOrders.statusId = workOrderStatus;
                // The operation itself always becomes Unfinished and receives the finish time.
                lstWorkOrderOperations.statusId = (byte)WorkOrderStatus.Unfinished;
                lstWorkOrderOperations.finishTime = finishTime;

                var userId = UserDB.GetActiveUserByEquipmentId(p_equipmentId, true).userId;
                var wo = new WorkOrderOperationEvent
                {
                    EquipmentId = p_equipmentId,
                    WorkOrderNumber = lstWorkOrders.workOrderNumber,
                    WorkOrderOperation = lstWorkOrderOperations.operation,
                    PartNumber = lstWorkOrders.partNumber,
                    timeStamp = finishTime,
                    StatusAction = statusAction,
                    UserId = userId,
                    StatusId = workOrderStatus,
                    WorkOrderOperationStatusId = (byte)lstWorkOrderOperations.statusId,
                };

                // The event carries action code 0 and the finish time as its time stamp.
                UploadQueueHelper.InsertRequest(wo);

                if (lstWorkOrders != null)
                {
                    DataCache.UpdateItem(DataCache.CachedType.WorkOrderList, lstWorkOrders);
                }

                if (lstWorkOrderOperations != null)
                {
                    DataCache.UpdateItem(DataCache.CachedType.WorkOrderOperationList, lstWorkOrderOperations);
                }
                // A successful end returns a Clone of the updated work order.
                return (WorkOrder)lstWorkOrders.Clone();
            }

            // When the work order is found but has no active operation on this equipment, the
            // cached instance itself is returned unchanged; otherwise this is null.
            return lstWorkOrders;
        }

        /// <summary>
        /// Determine if the workorder has at most one active operation
        /// </summary>
        /// <param name="p_workOrderNumber">Work Order Number</param>
        /// <returns>True if there is at most one active work order operation for the work order</returns>
        public bool IsWorkOrderWithActiveOperations(string p_workOrderNumber)
        {
            // Counts Active operations across all equipment for the work order; with none or one
            // the method returns true, with two or more false.
            var currentActiveCount = GetWorkOrderOperationByWorkOrderNumbers(p_workOrderNumber).Where(x => x.statusId == (byte)WorkOrderStatus.Active).Count();

            DXLogger.Debug("WorkOrderNumber: " + p_workOrderNumber + " currentActiveCount: " + currentActiveCount.ToString());

            // For example counts 0 and 1 give true, while 2 gives false.
            return currentActiveCount <= 1;
        }

        /// <summary>
        /// Send the build quantity from machine to cache and to upload
        /// </summary>
        /// <param name="p_equipmentId">Equipment Id</param>
        /// <param name="p_buildQuantity">build quantity</param>
        /// <returns>The final state of the Work Order.</returns>
        public WorkOrder SendWOBuildQty(int p_equipmentId, string p_buildQuantity)
        {
            // Only the equipment's active work order can receive a build quantity; with none,
            // nothing is queued and null is returned.
            WorkOrder workOrder = GetActiveWorkOrderByEquipmentId(p_equipmentId);
            if (workOrder != null)
            {
                Int32 iResult;
                // The parse result is not checked, so text that is not an integer sets the build
                // quantity to 0: "250" gives 250, "abc" gives 0.
                Int32.TryParse(p_buildQuantity, out iResult);
                workOrder.buildQuantity = iResult;

                //Send message to the queue
                var userId = UserDB.GetActiveUserByEquipmentId(p_equipmentId, true).userId;
                // The event carries just the equipment, work order number, build quantity and
                // user; no time stamp is set here.
                UploadQueueHelper.InsertRequest(new WorkOrderEvent
                {
                    EquipmentId = p_equipmentId,
                    WorkOrderNumber = workOrder.workOrderNumber,
                    BuildQuantity = workOrder.buildQuantity,
                    UserId = userId
                });


                if (workOrder != null)
                {
                    DataCache.UpdateItem(DataCache.CachedType.WorkOrderList, workOrder);
                }
            }
            // Returns null when no active order exists.
            return workOrder == null ? null : (WorkOrder)workOrder.Clone();
        }
        /// <summary>
        /// Sets the work order to closed status
        /// 7 - Active 
        /// 8 - Inactive 
        /// 9 - Closed
        /// </summary>
        /// <param name="p_equipmentId">Equipment Id</param>
        /// <param name="p_workOrderNumber">Work Order Number</param>
        /// <param name="p_workOrderOperation">Work Order Operation</param>
        /// <returns>The final state of the Work Order.</returns>
        public WorkOrder SendWOClosed(int p_equipmentId, string p_workOrderNumber, string p_workOrderOperation)
        {
            //Retrieve all the necessary records from the local DB.
            //Run the query.
            DateTime finishTime = DateTime.Now;
            // The operation always closes; the work order closes only when this operation is its
            // last open one.
            byte woNewStatus = (byte)WorkOrderStatus.Closed;
            byte newStatus = (byte)WorkOrderStatus.Closed;
            byte statusAction = (byte)0;

            WorkOrder myWorkOrder = null;
            WorkOrderOperation myWorkOrderOperation = null;

            // Work order and operation are matched by number for the given equipment regardless of
            // their current status.
            myWorkOrder = GetWorkOrderByWorkOrderNumbers(p_workOrderNumber);
            if (myWorkOrder != null)
            {
                myWorkOrderOperation = GetWorkOrderOperationByWorkOrderOperationNumber(p_workOrderNumber, p_workOrderOperation, p_equipmentId);
            }

            if (myWorkOrder != null && myWorkOrderOperation != null)
            {
                // All operations of the work order on all equipment are counted, not only this
                // equipment's.
                var lstWorkOrderOperation = GetWorkOrderOperationByWorkOrderNumbers(myWorkOrder.workOrderNumber);

                //Only change Work Order status is all operation is closed
                var closedCount = lstWorkOrderOperation.Where(x => x.statusId == (byte)WorkOrderStatus.Closed).Count();
                // The operation being closed is still counted as open; for example three
                // operations with one already closed leave two open, so the work order keeps its
                // status, while two with one closed leave one and the work order closes.
                if (lstWorkOrderOperation.Count - closedCount > 1)
                {
                    woNewStatus = (byte)myWorkOrder.statusId;
                }

                myWorkOrder.statusId = woNewStatus;

                myWorkOrderOperation.statusId = newStatus;
                myWorkOrderOperation.finishTime = finishTime;

                // The event reports the resulting work order status and the operation's Closed
                // status with action code 0.
                var userId = UserDB.GetActiveUserByEquipmentId(p_equipmentId, true).userId;
                var wo = new WorkOrderOperationEvent
                {
                    EquipmentId = p_equipmentId,
                    WorkOrderNumber = myWorkOrder.workOrderNumber,
                    WorkOrderOperation = myWorkOrderOperation.operation,
                    PartNumber = myWorkOrder.partNumber,
                    timeStamp = finishTime,
                    StatusAction = statusAction,
                    UserId = userId,
                    StatusId = woNewStatus,
                    WorkOrderOperationStatusId = (byte)myWorkOrderOperation.statusId,
                };

                // The cache is updated after queueing, with the same changed instances.
                UploadQueueHelper.InsertRequest(wo);



                if (myWorkOrder != null)
                {
                    DataCache.UpdateItem(DataCache.CachedType.WorkOrderList, myWorkOrder);
                }

                if (myWorkOrderOperation != null)
                {
                    DataCache.UpdateItem(DataCache.CachedType.WorkOrderOperationList, myWorkOrderOperation);
                }
            }

            // When the order number is unknown, null is returned.
            return myWorkOrder == null ? null : (WorkOrder)myWorkOrder.Clone();
        }

        /// <summary>
        /// Set the Good Part Count and Scrap Part Count 
        /// for the current Work Order and Work Order Operation identified by the passed in Parameters
        /// </summary>
        /// <param name="p_equipmentId">The Equipement Id</param>
        /// <param name="p_workOrderNumber">The Work Order Number</param>
        /// <param name="p_workOrderOperationNumber">The Work Order Operation Number</param>
        /// <param name="p_goodPartCount">The good parts</param>
        /// <param name="p_scrapPartCount">The scrap parts</param>
        /// <param name="p_additionalData">The additional data from the operator</param>
        /// <returns>The final state of the work order</returns>
        public WorkOrder SendWOConfirmPartCounts(int p_equipmentId, string p_workOrderNumber, string p_workOrderOperationNumber, string p_goodPartCount, string p_scrapPartCount, String p_additionalData)
        {
            // Both the work order and this equipment's operation must exist, whatever their
            // status, before any count is changed.
            var myWorkOrder = GetWorkOrderByWorkOrderNumbers(p_workOrderNumber);
            WorkOrderOperation myWorkOrderOperation = null;
            if (myWorkOrder != null)
            {
                myWorkOrderOperation = GetWorkOrderOperationByWorkOrderOperationNumber(p_workOrderNumber, p_workOrderOperationNumber, p_equipmentId);
            }

            if (myWorkOrder != null && myWorkOrderOperation != null)
            {
                var iCurrentGoodParts = 0;
                var iCurrentScrapParts = 0;
                var iNewGoodParts = 0;
                var iNewScrapParts = 0;

                // A null stored count counts as 0; otherwise the nullable value is turned into an
                // int.
                var iPreviousGoodParts = myWorkOrderOperation.goodParts == null ? 0 : int.Parse(myWorkOrderOperation.goodParts.ToString());
                var iPreviousScrapParts = myWorkOrderOperation.scrapParts == null ? 0 : int.Parse(myWorkOrderOperation.scrapParts.ToString());

                // Unparseable counts are treated as 0, so only valid numbers add to the totals.
                Int32.TryParse(p_goodPartCount, out iCurrentGoodParts);
                Int32.TryParse(p_scrapPartCount, out iCurrentScrapParts);

                // New totals are previous plus submitted: goodParts 40 and a submitted "10" give
                // 50, and the event reports GoodParts 10 with TotalGoodParts 50.
                iNewGoodParts = iPreviousGoodParts + iCurrentGoodParts;
                iNewScrapParts = iPreviousScrapParts + iCurrentScrapParts;

                //Only accept Plexus entry
                DataEntryRequest plexusData = p_additionalData.FromXml<DataEntryRequest>();

                //Get the Timestamp
                DateTime timeStamp = DateTime.Now;
                // The time stamp comes from the additional data only when its SourceTypeId equals
                // the DataEntryType value tested here and TimeHelper accepts its TimeStamp;
                // otherwise the current time is used.
                if (plexusData != null && plexusData.SourceTypeId == (byte)DataEntryType.Plexus)
                {
                    if (TimeHelper.IsValidDateTime(plexusData.TimeStamp) == true)
                    {
                        timeStamp = DateTime.Parse(plexusData.TimeStamp.ToString());
                    }
                }

                // The event reports Confirmed for both the work order and the operation, while the
                // cached objects keep their own status values.
                var iStatus = (byte)WorkOrderStatus.Confirmed;
                byte iConfirm = 1; 

                // The confirmed totals and confirmation time are set on the cached operation
                // before the event is built.
                myWorkOrderOperation.goodParts = iNewGoodParts;
                myWorkOrderOperation.scrapParts = iNewScrapParts;
                myWorkOrderOperation.lastConfirmedTime = timeStamp;
                var userId = UserDB.GetActiveUserByEquipmentId(p_equipmentId, true).userId;
                var wo = new WorkOrderOperationEvent
                {
                    EquipmentId = p_equipmentId,
                    WorkOrderNumber = myWorkOrder.workOrderNumber,
                    WorkOrderOperation = myWorkOrderOperation.operation,
                    PartNumber = myWorkOrder.partNumber,
                    timeStamp = timeStamp,

                    TotalGoodParts = iNewGoodParts,
                    GoodParts = iCurrentGoodParts,
                    TotalScrapParts = iNewScrapParts,
                    ScrapParts = iCurrentScrapParts,

                    StatusAction = iConfirm,
                    UserId = userId,
                    StatusId = iStatus,
                    WorkOrderOperationStatusId = iStatus,
                };

                // The event carries both the increment and the running total for good and scrap
                // parts, with action code 1.
                UploadQueueHelper.InsertRequest(wo);

                //Remove current records if there is one.

                if (myWorkOrderOperation != null)
                {
                    // After confirming, the pending new counts are cleared to null, so the next
                    // AddGoodPartsNew or AddScrapPartsNew starts again from 0.
                    myWorkOrderOperation.goodPartsNew = null;
                    myWorkOrderOperation.scrapPartsNew = null;
                    DataCache.UpdateItem(DataCache.CachedType.WorkOrderOperationList, myWorkOrderOperation);
                }
            }

            return myWorkOrder == null ? null : (WorkOrder)myWorkOrder.Clone();
        }

        /// <summary>
        /// Verify Work Order has correct active part number
        /// </summary>
        public void VerifyWorkOrderActivePartNumber(int p_equipmentId)
        {
            // Ends the equipment's active operation through SendWOEnd; any exception is logged and
            // swallowed, so callers see no failure.
            try
            {
                SendWOEnd(p_equipmentId, null);
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
            }
        }

        /// <summary>
        /// Determines if the WorkOrderOperation can be created given the workorderNumber and operationNumber
        /// </summary>
        /// <param name="p_equipmentId">Equipment Id</param>
        /// <param name="p_workOrderNumber">Work Order Number</param>
        /// <param name="p_operationNumber">Work Order Operation</param>
        /// <returns>The status of the validation</returns>
        public ValidateWorkOrderOperationCreation AllowAddWorkOrderOperation(int p_equipmentId, string p_workOrderNumber, string p_operationNumber)
        {
            // None (the operation exists) is also what is returned when the lookup throws.
            ValidateWorkOrderOperationCreation returnValue = ValidateWorkOrderOperationCreation.None;
            try
            {
                // Existence is judged from the operation list only: a work order number with no
                // operations counts as missing even if the work order row exists.
                var allWOOs = GetWorkOrderOperationByWorkOrderNumbers(p_workOrderNumber);
                // With operations present the work order is known, so only the operation for this
                // equipment remains to be checked.
                if (allWOOs.Count > 0)
                {
                    if (allWOOs.Where(x => x.equipmentId == p_equipmentId
                                                                      && x.operation.ToLowerInvariant().Equals(p_operationNumber.ToLowerInvariant()))
                                                                                        .FirstOrDefault() == null)
                    {
                        // The work order has operations but none matching this equipment and
                        // operation number ignoring case, so only the operation may be added.
                        returnValue = ValidateWorkOrderOperationCreation.WorkOrderOperation;
                    }
                }
                else
                {
                    // No operations at all for the number means both a work order and an operation
                    // would need creating; for example "WO9" with no rows gives WorkOrder.
                    returnValue = ValidateWorkOrderOperationCreation.WorkOrder;
                }
                return returnValue;

            }
            catch (Exception ex)
            {
                // A failure during lookup is logged and the method returns None.
                DXLogger.Exception(ex, "");
            }
            return returnValue;
        }


        #endregion
    }
}
