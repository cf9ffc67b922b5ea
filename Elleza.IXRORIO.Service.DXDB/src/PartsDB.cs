using Dapper;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Core.Interfaces;
using Elleza.IXRORIO.Service.DXCommon.CurrentData;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using EquipmentCurrentPartNumberData = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentCurrentPartNumberData;
using IdealTime = Elleza.IXRORIO.Service.DXDB.Entities.IdealTime;
using PartCount = Elleza.IXRORIO.Service.DXDB.Entities.PartCount;
using PartCountGroup = Elleza.IXRORIO.Service.DXDB.Entities.PartCountGroup;
using PartCountGroupAssignment = Elleza.IXRORIO.Service.DXDB.Entities.PartCountGroupAssignment;
using PartCountGroup_PartCount = Elleza.IXRORIO.Service.DXDB.Entities.PartCountGroup_PartCount;
using PartCountType = Elleza.IXRORIO.Service.DXDB.Entities.PartCountType;
using PartCountTypeData = Elleza.IXRORIO.Service.DXDB.Entities.PartCountTypeData;
using PartNumber = Elleza.IXRORIO.Service.DXDB.Entities.PartNumber;
using ShiftHour = Elleza.IXRORIO.Service.DXDB.Entities.ShiftHour;
using CurrentEquipmentPart = Elleza.IXRORIO.Service.DXDB.Entities.CurrentEquipmentPart;
using Equipment = Elleza.IXRORIO.Service.DXDB.Entities.Equipment;
using ItemFormat = Elleza.IXRORIO.Service.DXDB.Entities.ItemFormat;
using PPHDowntimeSum = Elleza.IXRORIO.Service.DXDB.Entities.PPHDowntimeSum;
using WorkOrderOperation = Elleza.IXRORIO.Service.DXDB.Entities.WorkOrderOperation;
using TimeHelper = Elleza.IXRORIO.Service.DXDB.Helpers.TimeHelper;

namespace Elleza.IXRORIO.Service.DXDB
{
    /// <summary>
    /// Holds only a connection string and lazily created helper DB objects, so no database
    /// connection stays open between calls.
    /// </summary>
    public class PartsDB
    {
        /// <summary>
        /// Used by every GetOpenConnection call, and handed to the WorkOrderDB and IdealTimeDB
        /// instances this class builds itself in the count and PPH paths.
        /// </summary>
        private readonly string m_connectionString;
        /// <summary>
        /// Backing fields for the lazy properties below, null until first use; m_workOrderDB and
        /// m_idealTimeDB can also be filled directly with connection-string instances, and
        /// whichever assignment happens first is the instance reused from then on.
        /// </summary>
        private EquipmentDB m_equipmentDB;
        private EquipmentSettingDB m_equipmentSettingDB;
        private IdealTimeDB m_idealTimeDB;
        private WorkOrderDB m_workOrderDB;
        private NoteHistoryDB m_noteHistoryDB;
        private UserDB m_userDB;
        /// <summary>
        /// Reads the "SQLLiteDB" entry from the application configuration; if that entry is missing
        /// the indexer returns null and this line throws a NullReferenceException.
        /// </summary>
        public PartsDB()
        {
            m_connectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;
        }

        /// <summary>
        /// The string is not checked here; a bad value only surfaces when GetOpenConnection first
        /// tries to open it.
        /// </summary>
        public PartsDB(string p_connectionString)
        {
            m_connectionString = p_connectionString;
        }

        /// <summary>
        /// Built on first access with the parameterless constructor, not with m_connectionString,
        /// and the same instance is returned for the rest of this object's life.
        /// </summary>
        private EquipmentDB EquipmentDB
        {
            get
            {
                if (m_equipmentDB == null)
                {
                    m_equipmentDB = new EquipmentDB();
                }
                return m_equipmentDB;
            }
        }

        /// <summary>
        /// Same lazy pattern; used only to read the efficiency target setting in GetPPHData.
        /// </summary>
        private EquipmentSettingDB EquipmentSettingDB
        {
            get
            {
                if (m_equipmentSettingDB == null)
                {
                    m_equipmentSettingDB = new EquipmentSettingDB();
                }
                return m_equipmentSettingDB;
            }
        }

        /// <summary>
        /// Shares m_idealTimeDB with GetCurrentPartNumberPPHData, which fills it with a
        /// connection-string instance if this property has not created one first.
        /// </summary>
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
        /// Shares m_workOrderDB with the good and scrap count paths, which assign a
        /// connection-string instance when the field is still null; whichever path runs first
        /// decides which instance both use.
        /// </summary>
        private WorkOrderDB WorkOrderDB
        {
            get
            {
                if (m_workOrderDB == null)
                {
                    m_workOrderDB = new WorkOrderDB();
                }
                return m_workOrderDB;
            }
        }

        /// <summary>
        /// Same lazy pattern; supplies the active user id stamped on queued events.
        /// </summary>
        private UserDB UserDB
        {
            get
            {
                if (m_userDB == null)
                {
                    m_userDB = new UserDB();
                }
                return m_userDB;
            }
        }

        /// <summary>
        /// Same lazy pattern; used only when a scrap count writes its note history.
        /// </summary>
        private NoteHistoryDB NoteHistoryDB
        {
            get
            {
                if (m_noteHistoryDB == null)
                {
                    m_noteHistoryDB = new NoteHistoryDB();
                }
                return m_noteHistoryDB;
            }
        }

        /// <summary>
        /// Synchronize Entries
        /// </summary>
        /// <param name="dxEqList"></param>
        public bool SyncPartCountTypes(List<PartCountType> dxEqList)
        {
            // Upserts incoming rows that differ from the stored ones, then deletes stored rows
            // whose id is not in the incoming list, all inside one transaction. Example: stored
            // ids {1,2,3}, incoming {1 changed, 2, 4}: row 1 is deleted and reinserted, 4 is
            // inserted, 2 is left alone, and 3 is deleted. An empty incoming list removes every
            // stored row.
            using (Devart.Data.SQLite.SQLiteConnection openConnection = this.GetOpenConnection())
            {
                Devart.Data.SQLite.SQLiteTransaction transaction = openConnection.BeginTransaction();
                try
                {
                    // Snapshot read once before any write; both passes compare against this list,
                    // not against the table as it changes.
                    List<PartCountType> localList = openConnection.Query<PartCountType>("Select * from [PartCountType]", null, null, true, null, null).ToList<PartCountType>();
                    foreach (PartCountType type in dxEqList)
                    {
                        // Equality is whatever PartCountType.Equals defines; an incoming row that
                        // matches a stored one is skipped, so unchanged rows cost no writes.
                        if (!localList.Exists(t => t.Equals(type)))
                        {
                            // Deleting by id before inserting turns the insert into a replace, so
                            // a changed row never collides with its old copy; for a new id the
                            // delete simply matches nothing.
                            string sql = "DELETE FROM [PartCountType] where partCountTypeID=@partCountTypeID";
                            openConnection.Execute(sql, new { partCountTypeID = type.partCountTypeID }, transaction, null, null);
                            string insertSql = "INSERT INTO [PartCountType] ([partCountTypeID],[partCountTypeName_resourceKey] ,[incrementIdentifier] ,[decrementIdentifier]) VALUES (@partCountTypeID,@partCountTypeName_resourceKey ,@incrementIdentifier ,@decrementIdentifier)";
                            openConnection.Execute(insertSql, type, transaction, null, null);
                        }
                    }
                    // The removal pass runs whenever local rows exist, and each local row missing
                    // from the server is deleted.
                    if (localList.Count > 0)
                    {
                        foreach (PartCountType type in localList)
                        {
                            // This pass matches on id only, so a row rewritten by the first pass
                            // is not deleted again here.
                            if (!dxEqList.Exists(t => t.partCountTypeID == type.partCountTypeID))
                            {
                                string deleteSql = "DELETE FROM [PartCountType] where partCountTypeID=@partCountTypeID";
                                openConnection.Execute(deleteSql, new { partCountTypeID = type.partCountTypeID }, transaction, null, null);
                            }
                        }
                    }
                    // Committed only after both passes, so a failure in either pass leaves the
                    // table as it was.
                    transaction.Commit();
                    return true;

                }
                catch (Exception ex)
                {
                    // Rolls back both passes; the error is logged and the method falls through to
                    // return false.
                    transaction.Rollback();
                    DXLogger.Exception(ex, "");
                }

            }
            return false;
        }

        /// <summary>
        /// Synchronize Entries
        /// </summary>
        /// <param name="dxEqList"></param>
        public bool SyncPartNumbers(List<PartNumber> dxEqList)
        {
            // Unlike the other Sync methods, stored rows missing from the incoming list are kept,
            // and the work is split over two transactions.
            DateTime startTime = DateTime.Now;
            using (Devart.Data.SQLite.SQLiteConnection openConnection = this.GetOpenConnection())
            {
                Devart.Data.SQLite.SQLiteTransaction transaction = openConnection.BeginTransaction();
                try
                {
                    List<PartNumber> localList = openConnection.Query<PartNumber>("Select * from [PartNumber]", null, null, true, null, null).ToList<PartNumber>();
                    // Only entries with statusID 1 are written; entries with any other status go
                    // to the deletion pass below.
                    foreach (PartNumber partNumber in dxEqList.Where(t => t.statusID == 1L))
                    {
                        if (!localList.Exists(t => t.Equals(partNumber)))
                        {
                            // Delete by id before the insert so a changed part number replaces its
                            // old row instead of duplicating it.
                            string sql = "DELETE FROM [PartNumber] where partNumberId=@partNumberId";
                            openConnection.Execute(sql, new { partNumberId = partNumber.partNumberId }, transaction, null, null);
                            string insertSql = "INSERT INTO [PartNumber] ([PartNumberId], [partNumber] ,[partDescription] ,[statusID]) VALUES (@partNumberId, @partNumber, @partDescription, @statusID)";
                            openConnection.Execute(insertSql, partNumber, transaction, null, null);
                        }
                    }
                    // Commits the upserts on their own, so they are kept even if the deletion pass
                    // below fails.
                    transaction.Commit();
                    // Reassigned so the catch block rolls back the transaction that is current at
                    // the time of the failure.
                    transaction = openConnection.BeginTransaction();
                    foreach (PartNumber partNumber in dxEqList.Where(t => t.statusID != 1L))
                    {
                        // Deletes by part number text, not by id, so every stored row with that
                        // text goes, including one the first pass just wrote if the same text also
                        // appears in the list with status 1.
                        string deleteSql = "DELETE FROM [PartNumber] where partNumber=@partNumber";
                        openConnection.Execute(deleteSql, new { partNumber = partNumber.partNumber }, transaction, null, null);
                    }
                    transaction.Commit();
                    DateTime endTime = DateTime.Now;
                    endTime.Subtract(startTime);
                    return true;

                }
                catch (Exception ex)
                {
                    // Only the transaction currently held is rolled back; if the failure came
                    // after the first commit, the upserts stay.
                    transaction.Rollback();
                    DXLogger.Exception(ex, "");
                }
            }

            return false;
        }

        /// <summary>
        /// Synchronize Entries
        /// </summary>
        /// <param name="dxEqList"></param>
        public bool SyncPartCount(List<PartCount> dxEqList)
        {
            // Same upsert-then-prune pattern as SyncPartCountTypes, keyed on partCountId; an empty
            // incoming list removes all stored part counts.
            using (Devart.Data.SQLite.SQLiteConnection openConnection = this.GetOpenConnection())
            {
                Devart.Data.SQLite.SQLiteTransaction transaction = openConnection.BeginTransaction();
                try
                {
                    List<PartCount> localList = openConnection.Query<PartCount>("Select * from [PartCount]", null, null, true, null, null).ToList<PartCount>();
                    foreach (PartCount partCount in dxEqList)
                    {
                        if (!localList.Exists(t => t.Equals(partCount)))
                        {
                            string sql = "DELETE FROM [PartCount] where partCountId=@partCountId";
                            openConnection.Execute(sql, new { partCountId = partCount.partCountId }, transaction, null, null);
                            // The column list and parameter names must stay in step with the
                            // PartCount properties, since Dapper binds each @name to the property
                            // of the same name.
                            string insertSql = "INSERT INTO [PartCount] ([partCountId],[partCountTypeId] ,[partCountIdentifier] ,[partCountDescription] ,[partCountColor] ,[parentPartCountId]) \nVALUES (@partCountId, @partCountTypeId ,@partCountIdentifier ,@partCountDescription ,@partCountColor ,@parentPartCountId)";
                            openConnection.Execute(insertSql, partCount, transaction, null, null);
                        }
                    }
                    // The removal pass here also runs whenever local rows exist.
                    if (localList.Count > 0)
                    {
                        foreach (PartCount partCount in localList)
                        {
                            // Pruning matches on partCountId only.
                            if (!dxEqList.Exists(t => t.partCountId == partCount.partCountId))
                            {
                                string deleteSql = "DELETE FROM [PartCount] where partCountId=@partCountId";
                                openConnection.Execute(deleteSql, new { partCountId = partCount.partCountId }, transaction, null, null);
                            }
                        }
                    }
                    transaction.Commit();
                    // Cleared only after a successful commit, so the next GetAllPartCounts call
                    // reloads from the table; on failure the cached list is left untouched.
                    DataCache.ClearCache(DataCache.CachedType.PartCount);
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
        /// Synchronize Entries
        /// </summary>
        /// <param name="dxEntityList"></param>
        public bool SyncPartCountGroups(List<PartCountGroup> dxEntityList)
        {
            // Same upsert-then-prune pattern keyed on partCountGroupId.
            using (Devart.Data.SQLite.SQLiteConnection openConnection = this.GetOpenConnection())
            {
                Devart.Data.SQLite.SQLiteTransaction transaction = openConnection.BeginTransaction();
                try
                {
                    List<PartCountGroup> localList = openConnection.Query<PartCountGroup>("Select * from [PartCountGroup]", null, null, true, null, null).ToList<PartCountGroup>();
                    foreach (PartCountGroup partCountGroup in dxEntityList)
                    {
                        if (!localList.Exists(t => t.Equals(partCountGroup)))
                        {
                            string sql = "DELETE FROM [PartCountGroup] where partCountGroupId=@partCountGroupId";
                            openConnection.Execute(sql, new { partCountGroupId = partCountGroup.partCountGroupId }, transaction, null, null);
                            string insertSql = "INSERT INTO [PartCountGroup] ([partCountGroupId],[partCountGroupName]) VALUES (@partCountGroupId,@partCountGroupName)";
                            openConnection.Execute(insertSql, partCountGroup, transaction, null, null);
                        }
                    }
                    if (localList.Count > 0)
                    {
                        foreach (PartCountGroup partCountGroup in localList)
                        {
                            // A stored group is removed when no incoming entry has its id,
                            // whatever its name.
                            if (!dxEntityList.Exists(t => t.partCountGroupId == partCountGroup.partCountGroupId))
                            {
                                string deleteSql = "DELETE FROM [PartCountGroup] where partCountGroupId=@partCountGroupId";
                                openConnection.Execute(deleteSql, new { partCountGroupId = partCountGroup.partCountGroupId }, transaction, null, null);
                            }
                        }
                    }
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
        /// Synchronize Entries
        /// </summary>
        /// <param name="dxEntityList"></param>
        public bool SyncPartCountGroupsPerPartCounts(List<PartCountGroup_PartCount> dxEntityList)
        {
            // Link rows have no single id, so the pair (partCountGroupId, partCountId) serves as
            // the key in both the replace and the prune steps.
            using (Devart.Data.SQLite.SQLiteConnection openConnection = this.GetOpenConnection())
            {
                Devart.Data.SQLite.SQLiteTransaction transaction = openConnection.BeginTransaction();
                try
                {
                    List<PartCountGroup_PartCount> localList = openConnection.Query<PartCountGroup_PartCount>("Select * from [PartCountGroup_PartCount]", null, null, true, null, null).ToList<PartCountGroup_PartCount>();
                    foreach (PartCountGroup_PartCount group in dxEntityList)
                    {
                        if (!localList.Exists(t => t.Equals(group)))
                        {
                            // Deleting by the full pair removes only the link being replaced;
                            // other links of the same group stay.
                            string sql = "DELETE FROM [PartCountGroup_PartCount] where partCountGroupId=@partCountGroupId AND partCountId = @partCountId";
                            string insertSql = "INSERT INTO [PartCountGroup_PartCount] ([partCountGroupId],[partCountId]) VALUES (@partCountGroupId, @partCountId)";
                            openConnection.Execute(sql, new { partCountGroupId = group.partCountGroupId, partCountId = group.partCountId }, transaction, null, null);
                            openConnection.Execute(insertSql, group, transaction, null, null);
                        }
                    }
                    if (localList.Count > 0)
                    {
                        foreach (PartCountGroup_PartCount group in localList)
                        {
                            // A stored link survives only if the incoming list has the exact same
                            // pair.
                            if (!dxEntityList.Exists(t => t.partCountGroupId == group.partCountGroupId && t.partCountId == group.partCountId))
                            {
                                string deleteSql = "DELETE FROM [PartCountGroup_PartCount] where partCountGroupId=@partCountGroupId AND partCountId=@partCountId";
                                openConnection.Execute(deleteSql, new { partCountGroupId = group.partCountGroupId, partCountId = group.partCountId }, transaction, null, null);
                            }
                        }
                    }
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
        /// Synchronize Entries
        /// </summary>
        /// <param name="dxEntityList"></param>
        public bool SyncPartCountGroupAssignment(List<PartCountGroupAssignment> dxEntityList)
        {
            // Same pair-keyed pattern as the link table above, with (partCountGroupId,
            // equipmentId) as the key.
            using (Devart.Data.SQLite.SQLiteConnection openConnection = this.GetOpenConnection())
            {
                Devart.Data.SQLite.SQLiteTransaction transaction = openConnection.BeginTransaction();
                try
                {
                    List<PartCountGroupAssignment> localList = openConnection.Query<PartCountGroupAssignment>("Select * from [PartCountGroupAssignment]", null, null, true, null, null).ToList<PartCountGroupAssignment>();
                    foreach (PartCountGroupAssignment group in dxEntityList)
                    {
                        if (!localList.Exists(t => t.Equals(group)))
                        {
                            string sql = "DELETE FROM [PartCountGroupAssignment] where partCountGroupId=@partCountGroupId AND equipmentId = @equipmentId";
                            string insertSql = "INSERT INTO [PartCountGroupAssignment] ([partCountGroupId],[equipmentId]) VALUES (@partCountGroupId, @equipmentId)";
                            openConnection.Execute(sql, new { partCountGroupId = group.partCountGroupId, equipmentId = group.equipmentId }, transaction, null, null);
                            openConnection.Execute(insertSql, group, transaction, null, null);
                        }
                    }
                    if (localList.Count > 0)
                    {
                        foreach (PartCountGroupAssignment group in localList)
                        {
                            // A stored assignment is dropped when no incoming entry has both the
                            // same group and the same equipment.
                            if (!dxEntityList.Exists(t => t.partCountGroupId == group.partCountGroupId && t.equipmentId == group.equipmentId))
                            {
                                string deleteSql = "DELETE FROM [PartCountGroupAssignment] where partCountGroupId=@partCountGroupId AND equipmentId = @equipmentId";
                                openConnection.Execute(deleteSql, new { partCountGroupId = group.partCountGroupId, equipmentId = group.equipmentId }, transaction, null, null);
                            }
                        }
                    }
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

        public long GetPartNumbersCount()
        {
            // Returns 0 both for an empty table and for a failed query, so callers cannot tell the
            // two apart.
            using (Devart.Data.SQLite.SQLiteConnection openConnection = this.GetOpenConnection())
            {
                try
                {
                    return openConnection.Query<long>("Select count(*) from [PartNumber]", null, null, true, null, null).SingleOrDefault();

                }
                catch (Exception ex)
                {
                    DXLogger.Exception(ex, "");
                }
            }
            return 0;
        }


        private Devart.Data.SQLite.SQLiteConnection GetOpenConnection()
        {
            // Runs the schema check on every call before opening, so any table this class queries
            // exists even on a fresh database file.
            DXDBSchema.CreateMissingTables(m_connectionString);
            Devart.Data.SQLite.SQLiteConnection connection = new Devart.Data.SQLite.SQLiteConnection(m_connectionString);
            // Open is bound as an Action through the DbConnection base type so RetryAction can
            // call it again after a failure; the caller owns the returned connection and must
            // dispose it.
            RetryAction(new Action(((System.Data.Common.DbConnection)connection).Open), "GetOpenConnection");
            return connection;
        }

        public static void RetryAction(Action action, string actionName)
        {
            // Worked trace: a first failure sleeps and the loop test 3 > 0 leaves 2, then 2 leaves
            // 1, then 1 leaves 0; on the fourth failure retryCount is 0 and the exception is
            // rethrown, so the action runs at most four times with three 100 ms pauses.
            int retryCount = 3;
            int delayMilliseconds = 100;
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            do
            {
                try
                {
                    // A successful call breaks out at once, so later attempts never run.
                    action();
                    break;
                }
                catch
                {
                    if (retryCount <= 0)
                    {
                        // The bare throw rethrows the last exception unchanged to the caller.
                        throw;
                    }
                    // A fixed delay with no growth; it blocks the calling thread for each pause.
                    System.Threading.Thread.Sleep(delayMilliseconds);

                }
            }
            while (retryCount-- > 0);
        }

        /// <summary>
        /// Get All PartNumbers
        /// </summary>
        /// <returns>PartNumbers</returns>
        public List<PartNumber> GetAllPartNumbers()
        {
            using (Devart.Data.SQLite.SQLiteConnection openConnection = this.GetOpenConnection())
            {
                // No cache and no exception handling here, so a query failure reaches the caller
                // instead of being logged.
                return openConnection.Query<PartNumber>("SELECT * FROM [PartNumber]", null, null, true, null, null).ToList<PartNumber>();
            }
        }

        /// <summary>
        /// Returns all current part number events
        /// </summary>
        /// <returns></returns>
        public List<EquipmentCurrentPartNumberData> GetCurrentPartNumbers()
        {
            // Maps every current part entry, active or not; currentlyActive is copied so callers
            // can filter.
            List<CurrentEquipmentPart> allCurrentEquipmentPart = this.EquipmentDB.GetAllCurrentEquipmentPart();
            List<EquipmentCurrentPartNumberData> list = new List<EquipmentCurrentPartNumberData>();
            allCurrentEquipmentPart.ForEach(x =>
            {
                list.Add(new EquipmentCurrentPartNumberData()
                {
                    equipmentId = x.equipmentID,
                    partNumber = x.partNumber,
                    startTime = new DateTime?(x.timeStamp),
                    currentlyActive = x.currentlyActive
                });
            });
            return list;
        }

        /// <summary>
        /// Get All PartCounts
        /// </summary>
        /// <returns>PartCounts</returns>
        public List<PartCount> GetAllPartCounts()
        {
            // Cache-aside read: a null list means nothing is cached yet, while an empty cached
            // list is returned as is without touching the database.
            List<PartCount> list = DataCache.GetList<PartCount>(DataCache.CachedType.PartCount, 0);
            if (list != null)
            {
                return list;
            }
            using (Devart.Data.SQLite.SQLiteConnection openConnection = this.GetOpenConnection())
            {
                List<PartCount> partCounts = openConnection.Query<PartCount>("SELECT * FROM [PartCount]", null, null, true, null, null).ToList<PartCount>();
                // Fills the cache so later calls skip the query until SyncPartCount clears it.
                DataCache.UpdateList<PartCount>(DataCache.CachedType.PartCount, partCounts, false, 0);
                return partCounts;
            }
        }

        public List<PartCountTypeData> GetAllPartCountTypes()
        {
            using (Devart.Data.SQLite.SQLiteConnection openConnection = this.GetOpenConnection())
            {
                // The inner join keeps only part count types that have at least one top-level part
                // count (parentPartCountId 0) and takes the color from that row; a type with
                // several top-level part counts appears once per such row.
                return openConnection.Query<PartCountTypeData>("SELECT \n    [PartCountType].*, \n    [PartCount].partCountColor as color \n FROM PartCountType \n INNER JOIN [PartCount] ON [PartCountType].partCountTypeId = [PartCount].partCountTypeId AND [PartCount].parentPartCountId = 0", null, null, true, null, null).ToList<PartCountTypeData>();
            }
        }

        /// <summary>
        /// Starts from an all-null result and fills it only when the equipment's current part has
        /// an ideal operation time.
        /// </summary>
        public PartsPerHourData GetPPHData(int equipmentId, List<IdealTime> idealTimeList = null)
        {
            PartsPerHourData m_PartsPerHourData = new PartsPerHourData()
            {
                PPH = null,
                PPHPlan = null,
                PPHPct = null
            };
            // "NA" is the value that means no ideal time is known; in that case the all-null
            // result is returned.
            string currentEquipmentPartIdealTime = this.IdealTimeDB.GetCurrentEquipmentPartIdealTime(equipmentId, this.IdealTimeDB.IDEAL_TIME_OPERATION);
            if (currentEquipmentPartIdealTime != "NA")
            {
                // Parsed with the current culture; a value that does not parse throws out of this
                // method.
                decimal idealTime = decimal.Parse(currentEquipmentPartIdealTime);
                Equipment eq = EquipmentDB.GetEquipmentByID(equipmentId);
                // Counting window starts at the part start time, so only parts counted since then
                // feed the rate.
                DateTime m_PartStart = GetPartStartUseDate(equipmentId, eq.timeZone, null, null);
                int downtimeSum = 0;
                // Downtime seconds are read from the cached per-equipment sums; with no entry,
                // downtime stays 0.
                PPHDowntimeSum pphDowntimeSum = EquipmentDB.GetAllPPHDowntimeSums().Where<PPHDowntimeSum>((PPHDowntimeSum x) =>
                {
                    return x.equipmentId == equipmentId;
                }).FirstOrDefault();
                if (pphDowntimeSum != null)
                {
                    downtimeSum = pphDowntimeSum.downtimeSum;
                    if (pphDowntimeSum.statusTime.HasValue)
                    {
                        // When statusTime is set, a downtime period is still running, so its
                        // elapsed seconds are added. Example: downtimeSum 120 and statusTime 30 s
                        // ago gives 150.
                        downtimeSum += (int)(DateTime.Now - pphDowntimeSum.statusTime.Value).TotalSeconds;
                    }
                }
                List<PartCount> allPartCounts = GetAllPartCounts();
                // Part count ids of types 1 and 2, the ones that count toward produced parts for
                // the rate.
                List<int> lstPartCountId = (from x in allPartCounts
                                            where x.partCountTypeId == 1 || x.partCountTypeId == 2
                                            select x.partCountId).Distinct<int>().ToList<int>();
                // Sums quantities of this equipment's current count rows of those types whose last
                // update is at or after the part start; rows for other equipment or older rows are
                // ignored.
                int partsQuantity = (from x in this.GetCurrentEquipmentPartCountEvent()
                            where x.equipmentId == equipmentId && lstPartCountId.Contains(x.partCountId) && x.lastTimeStamp >= m_PartStart
                            select x).Sum<CurrentEquipmentPartCount>((CurrentEquipmentPartCount y) => y.quantity);
                IEquipmentSetting equipmentSetting = this.EquipmentSettingDB.GetEquipmentSettingByEquipmentAndSettingValue(equipmentId, 
                    MetricTargetEquipmentSettings.EfficiencyTarget.ToString());

                // Ideal time is first adjusted by the efficiency target setting, then combined
                // with start time, downtime seconds and quantity; no explicit end time is passed.
                m_PartsPerHourData = PPHHelper.CalcPPH(new decimal?(IdealTimeHelper.ApplyEfficiencyTargetToIdealOperationTime(idealTime, 
                    equipmentSetting)), m_PartStart, downtimeSum, partsQuantity, default(DateTimeOffset?));
            }
            return m_PartsPerHourData;
        }

        /// <summary>
        /// Start of the counting window: the active work order operation's last start time wins;
        /// otherwise PPHHelper chooses between the current part's timestamp and a default start.
        /// </summary>
        public DateTime GetPartStartUseDate(int p_equipmentId, string p_eqTimeZone, DateTime? p_dtNow = default(DateTime?), DateTime? p_dtToday = default(DateTime?))
        {
            DateTime? workOrderOperationStartTime = GetActiveWorkOrderOperationStartTime(p_equipmentId);
            if (!workOrderOperationStartTime.HasValue)
            {
                CurrentEquipmentPart currentEquipmentPart = GetCurrentEquipmentPart(p_equipmentId);
                DateTime? m_partStart;
                if (currentEquipmentPart == null)
                {
                    m_partStart = null;
                }
                else
                {
                    m_partStart = new DateTime?(currentEquipmentPart.timeStamp);
                }
                // p_dtNow and p_dtToday let a caller fix the clock; with neither given, the
                // current time and today's date are used.
                DateTime m_nowDate = p_dtNow.HasValue ? p_dtNow.Value : DateTime.Now;
                ShiftHour equipmentCurrentShiftHour = GetEquipmentCurrentShiftHour(p_equipmentId, m_nowDate);
                DateTime m_defaultStart;
                if (equipmentCurrentShiftHour != null && equipmentCurrentShiftHour.startTime.HasValue)
                {
                    // The shift start is converted to text and parsed back, so it goes through the
                    // current culture's date format.
                    m_defaultStart = DateTime.Parse(equipmentCurrentShiftHour.startTime.ToString());
                }
                else
                {
                    // With no current shift start, midnight of today is the default start.
                    m_defaultStart = p_dtToday.HasValue ? p_dtToday.Value : DateTime.Today;
                }
                return PPHHelper.CalcPartStartUseDate(m_partStart, m_defaultStart);
            }
            return workOrderOperationStartTime.Value;
        }

        /// <summary>
        /// Virtual, like the two lookups below, so a subclass can replace these sources without
        /// touching the start-date logic; returns null when the equipment has no active work order
        /// operation.
        /// </summary>
        public virtual DateTime? GetActiveWorkOrderOperationStartTime(int p_equipmentId)
        {
            DateTime? startTime = default(DateTime?);
            WorkOrderOperation activeWorkOrderOperation = this.WorkOrderDB.GetActiveWorkOrderOperation(p_equipmentId);
            if (activeWorkOrderOperation != null)
            {
                startTime = activeWorkOrderOperation.lastStartTime;
            }
            return startTime;
        }

        public virtual CurrentEquipmentPart GetCurrentEquipmentPart(int p_equipmentId)
        {
            return this.EquipmentDB.GetCurrentEquipmentPart(p_equipmentId);
        }

        public virtual ShiftHour GetEquipmentCurrentShiftHour(int p_equipmentId, DateTime p_eqNowDateTime)
        {
            return this.EquipmentDB.GetEquipmentCurrentShiftHour(p_equipmentId, p_eqNowDateTime);
        }

        /// <summary>
        /// Get increment identifiers for GoodPart
        /// </summary>
        /// <returns>string</returns>
        public string GetGoodPartIncrementIdentifiers(int equipmentID)
        {
            using (Devart.Data.SQLite.SQLiteConnection openConnection = this.GetOpenConnection())
            {
                // Takes the first type row whose resource key marks good parts; "NA" is returned
                // when there is none or its value is empty.
                string sql = "Select incrementIdentifier from PartCountType where partCountTypeName_resourceKey='PartCount.GoodPart'";
                string incrementIdentifier = openConnection.Query<string>(sql).FirstOrDefault();
                if (string.IsNullOrEmpty(incrementIdentifier))
                {
                    return "NA";
                }
                return incrementIdentifier;
            }
        }

        /// <summary>
        /// Get decrement identifiers for GoodPart
        /// </summary>
        /// <returns>string</returns>
        public string GetGoodPartDecrementIdentifiers(int equipmentID)
        {
            using (Devart.Data.SQLite.SQLiteConnection openConnection = this.GetOpenConnection())
            {
                string sql = "Select decrementIdentifier from PartCountType where partCountTypeName_resourceKey='PartCount.GoodPart'";
                string decrementIdentifier = openConnection.Query<string>(sql).FirstOrDefault();
                if (string.IsNullOrEmpty(decrementIdentifier))
                {
                    return "NA";
                }
                return decrementIdentifier;
            }
        }

        /// <summary>
        /// Get the active part number of an equipment
        /// </summary>
        /// <returns>true and the part number if one is active, otherwise false and "NA"</returns>
        public KeyValuePair<bool, string> GetCurrentPartNo(int equipmentID)
        {
            // Looks only at active entries (currentlyActive 1) and takes the first one for the
            // equipment.
            string partNumber = (from x in this.EquipmentDB.GetAllCurrentEquipmentPart()
                                 where x.equipmentID == equipmentID && x.currentlyActive == 1
                                 select x.partNumber).FirstOrDefault<string>();
            // The flag is computed before the "NA" substitution, so a missing or empty part number
            // gives (false, "NA").
            bool hasPartNumber = !string.IsNullOrEmpty(partNumber);
            partNumber = string.IsNullOrEmpty(partNumber) ? "NA" : partNumber;
            return new KeyValuePair<bool, string>(hasPartNumber, partNumber);
        }

        /// <summary>
        /// Get minutes since the active part number of an equipment started
        /// </summary>
        public double GetCurrentPartNoTime(int equipmentID)
        {
            // The cast to DateTime? makes FirstOrDefault return null when nothing matches, instead
            // of DateTime.MinValue.
            List<CurrentEquipmentPart> allCurrentEquipmentPart = this.EquipmentDB.GetAllCurrentEquipmentPart();
            // When no active part exists, FirstOrDefault gives null, and null is passed on.
            DateTime? partStart = (from x in allCurrentEquipmentPart
                                   where x.equipmentID == equipmentID && x.currentlyActive == 1
                                   select (DateTime?)x.timeStamp).FirstOrDefault<DateTime?>();
            return TimeHelper.GetTotalMinutes(DateTime.Now, partStart);
        }


        /// <summary>
        ///  Add part number to equipment
        /// </summary>
        public string AddUpdateCurrentEquipmentPart(int equipmentID, string partNumber, byte currentActive, bool p_processedByWOOE, DateTime p_dtNow, bool p_isHistorical = false)
        {
            try
            {
                // Both the database delete and the cache update use the caller's time, so
                // historical replays keep their original order.
                DateTime timeStamp = p_dtNow;
                bool generalStatusChanged = false;
                CurrentEquipmentPart currentPart = new CurrentEquipmentPart()
                {
                    equipmentID = equipmentID,
                    partNumber = partNumber,
                    currentlyActive = currentActive,
                    timeStamp = timeStamp
                };
                using (Devart.Data.SQLite.SQLiteConnection connection = this.GetOpenConnection())
                {
                    // The previous entry is read before anything changes; every decision below
                    // compares against it.
                    CurrentEquipmentPart m_oldcurrentPart = this.EquipmentDB.GetCurrentEquipmentPart(currentPart.equipmentID);
                    if (currentActive == 1)
                    {
                        // For a historical call, the change applies only if there is no previous
                        // entry or the new time is later than it. The switch also needs a real
                        // change: no previous entry, another part number, or a previous entry that
                        // was inactive. Example: "A" active since 10:00 and a historical "B" at
                        // 09:00 changes nothing.
                        if ((!p_isHistorical || p_isHistorical && (m_oldcurrentPart == null || p_dtNow > m_oldcurrentPart.timeStamp)) && (m_oldcurrentPart == null || m_oldcurrentPart.partNumber != currentPart.partNumber || m_oldcurrentPart.currentlyActive != 1))
                        {
                            DataCache.UpdateItem<CurrentEquipmentPart>(DataCache.CachedType.CurrentEquipmentPartList, currentPart);
                            // A new part starts with zero downtime and no running downtime period.
                            DataCache.UpdateItem<PPHDowntimeSum>(DataCache.CachedType.PPHDowntimeSum, new PPHDowntimeSum()
                            {
                                equipmentId = currentPart.equipmentID,
                                downtimeSum = 0,
                                statusTime = new DateTime?()
                            });
                            IdealTime idealTime = this.IdealTimeDB.GetAllIdealTime().Where<IdealTime>(it => it.equipmentId == currentPart.equipmentID && it.partNumber == currentPart.partNumber).FirstOrDefault();
                            if (idealTime != null)
                            {
                                // A copy of the matching ideal time is added to the reduced cache
                                // so PPH lookups find it for the new part.
                                DataCache.AddItem<IdealTime>(DataCache.CachedType.IdealTimeListReduced, idealTime.Clone() as IdealTime);
                            }
                            // Removes count rows of every other part number for this equipment;
                            // rows already held under the new part number stay.
                            string sql = "DELETE FROM [CurrentEquipmentPartCount] WHERE equipmentId = @equipmentId AND partNumber <> @partNumber";
                            RetryAction(() => connection.Execute(sql, new { equipmentId = currentPart.equipmentID, partNumber = currentPart.partNumber }), "Removing CurrentEquipmentPartCountEvent on part number starts");
                            // Keeps the cached current counts in step with the rows just deleted.
                            DataCache.ResetRemoveCurrentEquipmentPartCount(currentPart);
                            generalStatusChanged = true;
                        }
                    }
                    else if (!p_isHistorical || p_isHistorical && (m_oldcurrentPart == null || p_dtNow > m_oldcurrentPart.timeStamp))
                    {
                        // Stopping the part that is currently active counts as a status change and
                        // resets its downtime sum; stopping any other part only clears the counts.
                        if (m_oldcurrentPart != null && m_oldcurrentPart.partNumber == currentPart.partNumber && m_oldcurrentPart.currentlyActive == 1)
                        {
                            generalStatusChanged = true;
                            DataCache.UpdateItem<PPHDowntimeSum>(DataCache.CachedType.PPHDowntimeSum, new PPHDowntimeSum()
                            {
                                equipmentId = currentPart.equipmentID,
                                downtimeSum = 0,
                                statusTime = new DateTime?()
                            });
                        }
                        // On a stop, all of the equipment's count rows are removed, whatever their
                        // part number.
                        string sql = "DELETE FROM [CurrentEquipmentPartCount] WHERE equipmentId = @equipmentId";
                        RetryAction(() => connection.Execute(sql, new { equipmentId = currentPart.equipmentID }), "Remove Record CurrentEquipmentPartCountEvent on part number ends");
                        DataCache.ResetRemoveCurrentEquipmentPartCount(currentPart);
                        // The cache entry is written with an empty part number, and the local
                        // object gets its number back afterwards so the queued event and the
                        // return value still carry it.
                        string str = currentPart.partNumber;
                        currentPart.partNumber = string.Empty;
                        DataCache.UpdateItem<CurrentEquipmentPart>(DataCache.CachedType.CurrentEquipmentPartList, currentPart);
                        currentPart.partNumber = str;
                    }

                }
                // The active user of the equipment is stamped on the status event.
                int m_userId = this.UserDB.GetActiveUserByEquipmentId(currentPart.equipmentID, true).userId;
                PartNumberStatusEvent partNumberStatusEvent = new PartNumberStatusEvent()
                {
                    EquipmentId = currentPart.equipmentID,
                    PartNumberId = 0,
                    partNumber = currentPart.partNumber,
                    timeStamp = currentPart.timeStamp,
                    StatusAction = currentActive,
                    UserId = m_userId
                };
                // Queued whenever the call did not come from WOOE, even when the gate above
                // skipped every change.
                if (!p_processedByWOOE)
                {
                    UploadQueueHelper.InsertRequest(partNumberStatusEvent);
                }
                if (generalStatusChanged)
                {
                    // Signals that the general status changed, so the PPH downtime state is
                    // reworked elsewhere.
                    UploadQueueHelper.InsertRequest(new PPHDowntimeEvent()
                    {
                        EquipmentId = currentPart.equipmentID,
                        PPHDowntimeEventAction = PPHDowntimeEventAction.GeneralStatusChanged
                    });
                    if (currentActive == 1)
                    {
                        // Looks up the equipment's current planned downtime status from the cached
                        // status lists.
                        int m_currentActivePlannedDowntimeStatus = EquipmentHelper.GetCurrentDowntimeStatusIdFromLists(
                            currentPart.equipmentID, "EquipmentStatusTypeName.PlannedDowntime", 
                            this.EquipmentDB.GetAllCurrentEquipmentStatuses(null),
                            this.EquipmentDB.GetAllStatuses(), this.EquipmentDB.GetAllEquipmentStatusTypes());
                        // If that planned downtime status is excluded from PPH, a downtime start
                        // is recorded at the part's timestamp, so the new part begins in excluded
                        // downtime.
                        if (this.EquipmentDB.GetAllPPHExcludedDowntimeIds().Any((PPHExcludedDowntimeIds x) => x.equipmentStatusId == m_currentActivePlannedDowntimeStatus))
                        {
                            PPHDowntimeEvent pphDowntimeEvent = new PPHDowntimeEvent()
                            {
                                EquipmentId = currentPart.equipmentID,
                                EquipmentStatusId = m_currentActivePlannedDowntimeStatus,
                                StatusAction = (int)StatusActionTypes.Start,
                                timeStamp = currentPart.timeStamp,
                                PPHDowntimeEventAction = PPHDowntimeEventAction.StatusChanged
                            };
                            UploadQueueHelper.InsertRequest(pphDowntimeEvent);
                            // Setting statusTime makes GetPPHData add the seconds elapsed since
                            // the part start to the downtime sum.
                            DataCache.UpdateItem<PPHDowntimeSum>(DataCache.CachedType.PPHDowntimeSum, new PPHDowntimeSum()
                            {
                                equipmentId = currentPart.equipmentID,
                                downtimeSum = 0,
                                statusTime = new DateTime?(currentPart.timeStamp)
                            });
                        }
                    }
                }
                // Returns the part number on success; any exception is logged and an empty string
                // is returned instead.
                return currentPart.partNumber;
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
            }
            return string.Empty;
        }

        /// <summary>
        /// Check if already partnumber exist
        /// </summary>
        /// <param name="partNumber">exist</param>
        /// <returns></returns>
        public bool PartNumberExists(string partNumber)
        {
            using (Devart.Data.SQLite.SQLiteConnection openConnection = this.GetOpenConnection())
            {
                string sql = "Select count(*) from [PartNumber] Where [partNumber] = @partNumber";
                // Exact, case-as-stored match through a parameter; any count other than 0 means
                // the part number exists.
                if (openConnection.Query<long>(sql, new { partNumber = partNumber }, null, true, null, null).SingleOrDefault() == 0L)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Validate part number formatting
        /// </summary>
        /// <param name="partNumber">part number string</param>
        /// <returns></returns>
        public bool IsPartNumberValid(string partNumber)
        {
            using (Devart.Data.SQLite.SQLiteConnection openConnection = this.GetOpenConnection())
            {
                string sql = "Select * from ItemFormat where itemType=@type";
                // Formats with itemType 1 are loaded and PartNumberHelper decides whether the text
                // fits one of them.
                if (PartNumberHelper.IsPartNumberFormatValid(openConnection.Query<ItemFormat>(sql, new { type = 1 }, null, true, null, null).ToList<ItemFormat>(), partNumber))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Add Part number to db
        /// </summary>
        /// <param name="partNumber">Part number object</param>
        public void AddPartNoToDB(PartNumber partNumber)
        {
            using (Devart.Data.SQLite.SQLiteConnection openConnection = this.GetOpenConnection())
            {
                // No id column is given, so the database assigns one; there is no transaction or
                // catch, so a failure reaches the caller.
                string sql = "INSERT INTO [PartNumber] ([partNumber], [partDescription], [statusID]) VALUES (@partNumber, @partDescription, @statusID)";
                openConnection.Execute(sql, partNumber, null, null, null);
            }
        }

        /// <summary>
        /// Add Good parts to current job
        /// </summary>
        /// <param name="equipmentID">equipmentID</param>
        public void SendAddGoodPart(int equipmentID, string specificStatus, string quantity)
        {
            // Both good-part entry points forward to one routine; only the flag differs, and it
            // sets the sign of the quantity.
            ProcessPartCountEvent(equipmentID, specificStatus, quantity, true);
        }

        /// <summary>
        /// subtract good parts to current job
        /// </summary>
        /// <param name="equipmentID">equipmentID</param>
        public void SendSubtractGoodPart(int equipmentID, string specificStatus, string quantity)
        {
            ProcessPartCountEvent(equipmentID, specificStatus, quantity, false);
        }

        private void ProcessPartCountEvent(int equipmentID, string specificStatus, string quantity, bool isAddition = true)
        {
            try
            {
                // The event is built and queued, then the running count and work order total are
                // updated; any failure along the way is logged and swallowed, so callers get no
                // signal.
                using (Devart.Data.SQLite.SQLiteConnection openConnection = this.GetOpenConnection())
                {
                    // Returns the entry that existed before this call, so the first count on an
                    // equipment gets null here and carries no part number.
                    CurrentEquipmentPart currentEquipmentPart = insertCurrentEquipmentPartIfNotExists(equipmentID, openConnection);
                    string sql = "SELECT * FROM [PartCount] where [partCountTypeId] = @partCountTypeId AND parentPartCountId = 0";
                    // The first top-level part count of type 1 supplies the id for good parts;
                    // with none, PartCountId stays null.
                    PartCount partCount = openConnection.Query<PartCount>(sql, new { partCountTypeId = 1 }, null, true, null, null). FirstOrDefault<PartCount>();
                    CurrentEquipmentPart activeEquipmentPart = verifyCurrentPartNumberIsCurrentlyActive(currentEquipmentPart);
                    // The sign comes only from the flag. Example: "-5" and "5" both give 5 when
                    // adding and -5 when subtracting; text that is not a number, or int.MinValue,
                    // throws and is caught below.
                    int m_quantity = isAddition ? Math.Abs(int.Parse(quantity)) : Math.Abs(int.Parse(quantity)) * -1;
                    DateTime m_now = DateTime.Now;
                    int userId = this.UserDB.GetActiveUserByEquipmentId(equipmentID, true).userId;
                    PartCountEvent partCountEvent = new PartCountEvent()
                    {
                        EquipmentId = equipmentID,
                        timeStamp = m_now,
                        UserId = new int?(userId),
                        quantity = new int?(m_quantity),
                        shiftId = new int?(PartNumberHelper.GetEquipmentActiveShiftId(equipmentID))
                    };
                    if (activeEquipmentPart != null)
                    {
                        partCountEvent.PartNumber = activeEquipmentPart.partNumber;
                    }
                    if (partCount != null)
                    {
                        partCountEvent.PartCountId = new int?(partCount.partCountId);
                    }
                    // Queued before the local write, so the event is still queued even if updating
                    // the running count fails.
                    UploadQueueHelper.InsertRequest(partCountEvent);
                    insertCurrentEquipmentPartCountEvent(openConnection, partCountEvent);
                    if (activeEquipmentPart != null)
                    {
                        // If neither path created it earlier, a connection-string instance is
                        // created here and shared through the field with the WorkOrderDB property.
                        if (this.m_workOrderDB == null)
                        {
                            this.m_workOrderDB = new WorkOrderDB(this.m_connectionString);
                        }
                        // Work order totals only change when a part is active; counts without an
                        // active part update only the running count row.
                        this.m_workOrderDB.AddGoodPartsNew(equipmentID, activeEquipmentPart.partNumber, m_quantity);
                    }
                }
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
            }
        }

        private CurrentEquipmentPart insertCurrentEquipmentPartIfNotExists(int equipmentID, Devart.Data.SQLite.SQLiteConnection connection)
        {
            // Finds the equipment's entry whether active or not; only when none exists is an
            // inactive placeholder with an empty part number added, to the cache only.
            CurrentEquipmentPart currentEquipmentPart = (from x in this.EquipmentDB.GetAllCurrentEquipmentPart()
                                                         where x.equipmentID == equipmentID
                                                         select x).FirstOrDefault<CurrentEquipmentPart>();
            if (currentEquipmentPart == null)
            {
                CurrentEquipmentPart newEquipmentPart = new CurrentEquipmentPart()
                {
                    equipmentID = equipmentID,
                    partNumber = string.Empty,
                    currentlyActive = 0,
                    timeStamp = DateTime.Now
                };
                DataCache.UpdateItem<CurrentEquipmentPart>(DataCache.CachedType.CurrentEquipmentPartList, newEquipmentPart);
            }
            return currentEquipmentPart;
        }

        private CurrentEquipmentPart verifyCurrentPartNumberIsCurrentlyActive(CurrentEquipmentPart p_currentPartNumber)
        {
            CurrentEquipmentPart result = null;
            // Turns an inactive entry into null so callers treat it like having no part.
            if (p_currentPartNumber != null && p_currentPartNumber.currentlyActive == 1)
            {
                result = p_currentPartNumber;
            }
            return result;
        }

        /// <summary>
        /// Get increment identifiers for ScrapPart
        /// </summary>
        /// <returns>string</returns>
        public string GetScrapPartIncrementIdentifiers(int equipmentID)
        {
            using (Devart.Data.SQLite.SQLiteConnection openConnection = this.GetOpenConnection())
            {
                // Same lookup as the good-part identifiers but for the scrap-part resource key;
                // "NA" when missing or empty.
                string sql = "Select incrementIdentifier from PartCountType where partCountTypeName_resourceKey='PartCount.ScrapPart'";
                string incrementIdentifier = openConnection.Query<string>(sql).FirstOrDefault();
                if (string.IsNullOrEmpty(incrementIdentifier))
                {
                    return "NA";
                }
                return incrementIdentifier;
            }
        }

        /// <summary>
        /// Get decrement identifiers for ScrapPart
        /// </summary>
        /// <returns>string</returns>
        public string GetScrapPartDecrementIdentifiers(int equipmentID)
        {
            using (Devart.Data.SQLite.SQLiteConnection openConnection = this.GetOpenConnection())
            {
                string sql = "Select decrementIdentifier from PartCountType where partCountTypeName_resourceKey='PartCount.ScrapPart'";
                string decrementIdentifier = openConnection.Query<string>(sql).FirstOrDefault();
                if (string.IsNullOrEmpty(decrementIdentifier))
                {
                    return "NA";
                }
                return decrementIdentifier;
            }
        }


        public void SendAddScrapPart(int p_equipmentID, string p_reason, string p_quantity, string p_notes)
        {
            // Scrap entry points forward to one routine; the subtract variant passes false so the
            // quantity becomes negative.
            ProcessScrapCountEvent(p_equipmentID, p_reason, p_quantity, p_notes);
        }

        public void SendSubtractScrapPart(int p_equipmentId, string p_reason, string p_quantity, string p_notes)
        {
            ProcessScrapCountEvent(p_equipmentId, p_reason, p_quantity, p_notes, false);
        }

        /// <summary>
        /// Differs from the good-part routine in three ways: the part count is chosen by the reason
        /// text, notes travel with the event, and a note history row is written.
        /// </summary>
        private void ProcessScrapCountEvent(int p_equipmentId, string p_reason, string p_quantity, string p_notes, bool p_isAddition = true)
        {
            try
            {
                using (Devart.Data.SQLite.SQLiteConnection openConnection = GetOpenConnection())
                {
                    CurrentEquipmentPart currentEquipmentPart = insertCurrentEquipmentPartIfNotExists(p_equipmentId, openConnection);
                    string sql = "SELECT * FROM [PartCount] where partCountIdentifier = @partCountIdentifier";
                    // A reason that matches no partCountIdentifier leaves PartCountId null on the
                    // event.
                    PartCount partCount = openConnection.Query<PartCount>(sql, new { partCountIdentifier = p_reason }, null, true, null, null).FirstOrDefault<PartCount>();
                    CurrentEquipmentPart currentPartNumber = verifyCurrentPartNumberIsCurrentlyActive(currentEquipmentPart);
                    // Same sign rule as for good parts: the absolute value, negated when
                    // subtracting.
                    int m_quantity = p_isAddition ? Math.Abs(int.Parse(p_quantity)) : Math.Abs(int.Parse(p_quantity)) * -1;
                    DateTime m_now = DateTime.Now;
                    int userId = this.UserDB.GetActiveUserByEquipmentId(p_equipmentId, true).userId;
                    PartCountEvent partCountEvent = new PartCountEvent()
                    {
                        EquipmentId = p_equipmentId,
                        timeStamp = m_now,
                        UserId = new int?(userId),
                        quantity = new int?(m_quantity),
                        Notes = p_notes,
                        shiftId = new int?(PartNumberHelper.GetEquipmentActiveShiftId(p_equipmentId))
                    };
                    if (currentPartNumber != null)
                    {
                        partCountEvent.PartNumber = currentPartNumber.partNumber;
                    }
                    if (partCount != null)
                    {
                        partCountEvent.PartCountId = new int?(partCount.partCountId);
                    }
                    UploadQueueHelper.InsertRequest(partCountEvent);
                    NoteHistory entity = new NoteHistory()
                    {
                        noteType = NotesType.PartCount.ToString(),
                        equipmentId = p_equipmentId,
                        userId = userId,
                        timeStamp = m_now,
                        notes = p_notes
                    };
                    // The note history row is written before the running count, so it exists even
                    // if the count update fails.
                    NoteHistoryDB.InsertNoteHistory(entity);
                    insertCurrentEquipmentPartCountEvent(openConnection, partCountEvent);
                    if (currentPartNumber != null)
                    {
                        if (this.m_workOrderDB == null)
                        {
                            this.m_workOrderDB = new WorkOrderDB(this.m_connectionString);
                        }
                        // Scrap totals reach the work order only while a part is active.
                        this.m_workOrderDB.AddScrapPartsNew(p_equipmentId, currentPartNumber.partNumber, m_quantity);
                    }
                }
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
            }
        }

        /// <summary>
        /// Keeps one running row per equipment, part number and part count, both in the table and
        /// in the cache; returns false after logging when anything fails.
        /// </summary>
        private bool insertCurrentEquipmentPartCountEvent(Devart.Data.SQLite.SQLiteConnection connection, PartCountEvent p_partCountEvent)
        {
            try
            {
                // The row's timestamp is the time of writing, not the event's own time.
                DateTime now = DateTime.Now;
                int activeShiftId = PartNumberHelper.GetEquipmentActiveShiftId(p_partCountEvent.EquipmentId);
                CurrentEquipmentPartCount currentPartCount = new CurrentEquipmentPartCount()
                {
                    equipmentId = p_partCountEvent.EquipmentId,
                    partNumber = p_partCountEvent.PartNumber ?? string.Empty,
                    partCountId = p_partCountEvent.PartCountId.Value,
                    quantity = p_partCountEvent.quantity.GetValueOrDefault(),
                    shiftId = activeShiftId,
                    notes = p_partCountEvent.Notes ?? "",
                    lastTimeStamp = now
                };
                // Rows that PartNumberHelper decides belong to an earlier period for this
                // equipment are removed from the table and the cache before the new count is
                // applied.
                List<CurrentEquipmentPartCount> cachedList = DataCache.GetList<CurrentEquipmentPartCount>(DataCache.CachedType.CurrentPartCount, 0);
                DateTime m_partStart = EquipmentDB.GetPartStartUseDateLocal(currentPartCount.equipmentId);
                List<CurrentEquipmentPartCount> toRemove = PartNumberHelper.ProcessCurrentPartCountByEquipment(now, m_partStart, currentPartCount.equipmentId, cachedList);
                if (toRemove.Count > 0)
                {
                    DeleteCurrentEquipmentPartCounts(connection, toRemove);
                }
                // Read again because the deletions above changed the cached list.
                List<CurrentEquipmentPartCount> currentList = DataCache.GetList<CurrentEquipmentPartCount>(DataCache.CachedType.CurrentPartCount, 0);
                string sql = string.Empty;
                // PartNumberHelper decides from the cached rows whether a row with this key
                // already exists; the SQL chosen below follows that decision.
                bool isInsert = PartNumberHelper.ProcessInsertCurrentEquipmentPartCountEvent(currentPartCount, currentList);
                if (isInsert)
                {
                    sql = "INSERT INTO [CurrentEquipmentPartCount] ([equipmentId], [partNumber], [partCountId], [quantity], [shiftId], [notes], [lastTimeStamp]) \nVALUES (@equipmentId, @partNumber, @partCountId, @quantity, @shiftId, @notes, @lastTimeStamp)";
                }
                else
                {
                    // The update key is equipment, part number and part count id, the same key the
                    // delete helper uses.
                    sql = "UPDATE [CurrentEquipmentPartCount] SET [quantity] = @quantity, [notes] = @notes, [lastTimeStamp] = @lastTimeStamp \nWHERE [equipmentId] = @equipmentId AND [partNumber] = @partNumber AND [partCountId] = @partCountId";
                }
                // Not wrapped in RetryAction and runs without a transaction.
                connection.Execute(sql, currentPartCount, null, null, null);
                // The cache is updated only after the SQL succeeds, so a failed write leaves the
                // cache as it was.
                DataCache.UpdateItem<CurrentEquipmentPartCount>(DataCache.CachedType.CurrentPartCount, currentPartCount);
                return true;
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
                return false;
            }
        }

        /// <summary>
        /// Get the current part count entries of all equipment
        /// </summary>
        public List<CurrentEquipmentPartCount> GetCurrentEquipmentPartCountEvent()
        {
            // Cache-aside read like GetAllPartCounts; an empty cached list is returned without a
            // query.
            List<CurrentEquipmentPartCount> list = DataCache.GetList<CurrentEquipmentPartCount>(DataCache.CachedType.CurrentPartCount, 0);
            if (list != null)
            {
                return list;
            }
            using (Devart.Data.SQLite.SQLiteConnection openConnection = this.GetOpenConnection())
            {
                // The join adds partCountTypeId to each row and drops rows whose partCountId has
                // no PartCount entry.
                string sql = "Select [cepce].*, [pc].partCountTypeId from CurrentEquipmentPartCount [cepce] INNER JOIN PartCount [pc] ON [cepce].partCountId  = [pc].partCountId ";
                List<CurrentEquipmentPartCount> partCounts = openConnection.Query<CurrentEquipmentPartCount>(sql, null, null, true, null, null).ToList<CurrentEquipmentPartCount>();
                DataCache.UpdateList<CurrentEquipmentPartCount>(DataCache.CachedType.CurrentPartCount, partCounts, false, 0);
                return partCounts;
            }
        }

        /// <summary>
        /// Each row is deleted in the table with retries and then removed from the cache; if a
        /// delete still fails after its retries, the exception stops the loop and later rows are
        /// left in place.
        /// </summary>
        public void DeleteCurrentEquipmentPartCounts(Devart.Data.SQLite.SQLiteConnection connection, List<CurrentEquipmentPartCount> lstEquipmentToRemove)
        {
            string insertUpdateDeleteQuery = "DELETE FROM [CurrentEquipmentPartCount] WHERE equipmentId = @equipmentId AND partNumber = @partNumber AND partCountId = @partCountId";
            using (List<CurrentEquipmentPartCount>.Enumerator enumerator = lstEquipmentToRemove.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    CurrentEquipmentPartCount currentEquipmentPartCount = enumerator.Current;
                    // The variable is declared inside the loop, so each lambda binds the row of
                    // its own iteration.
                    RetryAction(() => connection.Execute(insertUpdateDeleteQuery, new
                    {
                        equipmentId = currentEquipmentPartCount.equipmentId,
                        partNumber = currentEquipmentPartCount.partNumber,
                        partCountId = currentEquipmentPartCount.partCountId
                    }), "Remove Record CurrentEquipmentPartCount since day or shift as been changed");
                    DataCache.RemoveCurrentEquipmentPartCount(currentEquipmentPartCount);
                }
            }
        }

        public string GetScrapPartNotes(int p_equipmentId)
        {
            string result = null;
            // Takes the notes of the equipment's most recently updated count row, of any part
            // count type; null when the equipment has no rows.
            CurrentEquipmentPartCount currentEquipmentPartCount = (from x in this.GetCurrentEquipmentPartCountEvent()
                                                                   orderby x.lastTimeStamp descending
                                                                   where x.equipmentId == p_equipmentId
                                                                   select x).FirstOrDefault<CurrentEquipmentPartCount>();
            if (currentEquipmentPartCount != null)
            {
                result = currentEquipmentPartCount.notes;
            }
            return result;
        }

        public List<EquipmentCurrentPartNumberPPHData> GetCurrentPartNumberPPHData()
        {
            // Null means every equipment that has a general status.
            return GetCurrentPartNumberPPHData(null);
        }

        public List<EquipmentCurrentPartNumberPPHData> GetCurrentPartNumberPPHData(IEnumerable<int> p_lstEquipmentIds)
        {
            List<EquipmentCurrentPartNumberPPHData> list = new List<EquipmentCurrentPartNumberPPHData>();
            if (p_lstEquipmentIds == null)
            {
                // Equipment ids come from the general status list, with duplicates removed.
                p_lstEquipmentIds = (from t in this.EquipmentDB.GetAllEquipmentsGeneralStatuses(null)
                                     select t.equipmentID).Distinct<int>();
            }
            List<IdealTime> idealTimeList = new List<IdealTime>();
            // The reduced ideal time list is loaded only when there is at least one id, using the
            // shared m_idealTimeDB field.
            if (p_lstEquipmentIds != null && p_lstEquipmentIds.Count<int>() > 0)
            {
                if (this.m_idealTimeDB == null)
                {
                    this.m_idealTimeDB = new IdealTimeDB(this.m_connectionString);
                }
                idealTimeList = this.m_idealTimeDB.GetAllIdealTimeReduced();
            }


            foreach (int equipmentId in p_lstEquipmentIds)
            {
                // Each equipment is computed on its own through GetPPHData.
                PartsPerHourData pph = GetPPHData(equipmentId, idealTimeList);

                // Missing plan or percentage values are reported as 0, for example when no ideal
                // time is known.
                int m_pphPlan = pph.PPHPlan.HasValue ? pph.PPHPlan.Value : 0;
                double m_pphPct = pph.PPHPct.HasValue ? (double)pph.PPHPct.Value : 0;
                list.Add(new EquipmentCurrentPartNumberPPHData()
                {
                    EquipmentId = equipmentId,
                    PPHPlan = m_pphPlan,
                    PPHPct = m_pphPct
                });
            }
            return list;
        }
    }
}
