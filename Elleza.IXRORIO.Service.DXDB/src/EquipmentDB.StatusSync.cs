/*
 * Mirrors incoming lists into local SQLite tables, with one public method per table, each running
 * in its own transaction on a connection from GetOpenConnection. Keyed tables (plants, status
 * types, statuses, status groups and group-to-status links) use upsert-then-prune: changed rows
 * are rewritten, then rows missing from the input are deleted. The log-setting, downtime-sum,
 * excluded-downtime, current-status and current-part tables are emptied and refilled. The matching
 * DataCache entry is cleared or reloaded only after the commit. Exceptions raised inside the
 * transaction are logged and rolled back, and the method returns false instead of rethrowing.
 */
using Dapper;
using Devart.Data.SQLite;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXDB.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using DxServiceLogSetting = Elleza.IXRORIO.Core.DataContracts.Tenants.DxServiceLogSetting;
using EquipmentStatus = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentStatus;
using EquipmentStatusGroup = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentStatusGroup;
using EquipmentStatusGroup_EquipmentStatus = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentStatusGroup_EquipmentStatus;
using EquipmentStatusType = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentStatusType;
using CurrentEquipmentPart = Elleza.IXRORIO.Service.DXDB.Entities.CurrentEquipmentPart;

namespace Elleza.IXRORIO.Service.DXDB
{

    public partial class EquipmentDB
    {
        /// <summary>
        /// Makes the Plant table match dxPlantsList. Each input plant with no Equals match among
        /// the stored rows is written by delete-then-insert on plantId, so new and changed plants
        /// take the same path. Stored plants whose plantId is absent from the input are then
        /// removed, so an empty input empties the table. Returns true after commit and cache clear,
        /// and false if anything inside the try fails.
        /// </summary>
        public bool SyncPlants(List<Entities.Plant> dxPlantsList)
        {
            using (var db = GetOpenConnection())
            {

                SQLiteTransaction transaction = db.BeginTransaction();
                try
                {

                    // The snapshot is read once and not refreshed during the loop, so both the
                    // change test and the prune pass compare against the table as it was before
                    // this call.
                    var PMsList = db.Query<Entities.Plant>("Select * from [Plant]").ToList();

                    foreach (Entities.Plant plant in dxPlantsList)
                    {
                        // Entities.Plant.Equals decides what counts as changed; an input plant
                        // equal to a stored one causes no writes at all.
                        if (!PMsList.Exists(t => t.Equals(plant)))
                        {
                            // Deleting by plantId before inserting turns the insert into a
                            // replace, so an existing plant with different values is overwritten
                            // rather than left beside the new row.
                            String strCmd = "DELETE FROM [Plant] where plantId=@plantId";
                            db.Execute(strCmd, new { plantId = plant.plantId }, transaction);

                            string sql = "insert into Plant (plantId, plantName, timeZone ) values (@plantId, @plantName, @timeZone)";
                            // Dapper binds @plantId, @plantName and @timeZone from the plant's
                            // properties of those names.
                            db.Execute(sql, plant, transaction);
                        }
                    }

                    // Every local plant absent from the input is deleted, even when the counts
                    // match; for example, local {1,2} and input {1,3} remove plant 2.
                    if (PMsList.Count > 0)
                    {
                        foreach (var plant in PMsList)
                        {
                            // The prune test uses plantId only, so a plant that is kept in the
                            // input but changed in value was already rewritten above and survives
                            // here.
                            if (!dxPlantsList.Exists(t => t.plantId == plant.plantId))
                            {
                                String strCmd = "DELETE FROM [Plant] where plantId=@plantId";
                                db.Execute(strCmd, new { plantId = plant.plantId }, transaction);
                            }

                        }
                    }

                    // Commit comes before the cache clear, so the next cached read loads the
                    // committed rows.
                    transaction.Commit();

                    DataCache.ClearCache(DataCache.CachedType.PlantList);

                    return true;

                }
                catch (Exception ex)
                {
                    // Rollback undoes every delete and insert of this call and leaves the table as
                    // it was; execution then falls through to return false.
                    transaction.Rollback();
                    DXLogger.Exception(ex);

                }

            }
            return false;
        }

        /// <summary>
        /// Replaces every row of DXServiceLogSetting with the given settings. Settings for unknown
        /// equipment are dropped first and equipment names are filled in; the same list is then
        /// handed to the logger. These steps modify the caller's list and its items in place.
        /// </summary>
        public bool SyncDxServiceLogSettings(List<DxServiceLogSetting> p_dxServiceLogSettingsList)
        {
            using (var db = GetOpenConnection())
            {

                SQLiteTransaction transaction = db.BeginTransaction();
                try
                {

                    // GetAllEquipment is not given this transaction; its result is the reference
                    // list for both the filter and the name lookup below.
                    var equipments = GetAllEquipment().ToList();

                    // Example: with equipment ids {5, 7} and settings for 5 and 9, the setting for
                    // 9 is removed from the caller's list and is neither stored nor passed to the
                    // logger.
                    p_dxServiceLogSettingsList.RemoveAll(x => !equipments.Select(y => y.equipmentID).Contains(x.EquipmentId));

                    // The Select runs only for its side effect. ToList forces it to set
                    // EquipmentName on each remaining setting from the first equipment with that
                    // id, and the resulting list is discarded. Because of the filter above, every
                    // setting has a matching equipment here.
                    p_dxServiceLogSettingsList.Select(x => { x.EquipmentName = equipments.Where(y => y.equipmentID == x.EquipmentId).Select(y => y.equipmentName).FirstOrDefault(); return x; }).ToList();

                    // Because the whole table is deleted, settings missing from the input or
                    // filtered out above disappear, and an empty or fully filtered list leaves the
                    // table empty.
                    string strCmd = "DELETE FROM [DXServiceLogSetting]"; //delete current
                    db.Execute(strCmd, transaction);

                    foreach (DxServiceLogSetting dxServiceLogSetting in p_dxServiceLogSettingsList)
                    {

                        string sql = "insert into DXServiceLogSetting (equipmentId, expression, info, polling, messaging, script, error, verbose, requestLogs, mtcHost, requestMTCFiles) values (@equipmentId, @expression, @info, @polling, @messaging, @script, @error, @verbose, @requestLogs, @mtcHost, @requestMTCFiles)";
                        // EquipmentName is not among the inserted columns; the names filled in
                        // above exist only on the in-memory objects.
                        db.Execute(sql, new { dxServiceLogSetting.EquipmentId, dxServiceLogSetting.Expression, dxServiceLogSetting.Info, dxServiceLogSetting.Polling, dxServiceLogSetting.Messaging, dxServiceLogSetting.Script, dxServiceLogSetting.Error, dxServiceLogSetting.Verbose, dxServiceLogSetting.RequestLogs, dxServiceLogSetting.MTCHost, dxServiceLogSetting.RequestMTCFiles }, transaction);

                    }

                    transaction.Commit();

                    // The cache clear and the logger refresh run only after the commit, and the
                    // logger receives the filtered, named list rather than a fresh read of the
                    // table.
                    DataCache.ClearCache(DataCache.CachedType.DxServiceLogSettingList);


                    //Update Logger Settings
                    DXLogger.RefreshEquipmentLogSettings(p_dxServiceLogSettingsList);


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

        public bool SyncPPHDowntimeSum(List<PPHDowntimeSum> dxPPHDowntimeSumList)
        {
            using (var db = GetOpenConnection())
            {
                SQLiteTransaction transaction = db.BeginTransaction();
                try
                {
                    string strCmd = "DELETE FROM PPHDowntimeSum"; //delete current
                    db.Execute(strCmd, transaction);

                    foreach (var pph in dxPPHDowntimeSumList)
                    {
                        string sql = "INSERT INTO PPHDowntimeSum (EquipmentId, DowntimeSum, StatusTime) VALUES (@equipmentId, @downtimeSum, @statusTime)";
                        db.Execute(sql, pph, transaction);

                    }

                    transaction.Commit();

                    // The cache entry is overwritten rather than cleared. It is filled from a read
                    // of the table after the commit, not from the input list;
                    // GetAllPPHDowntimeSums is not given this transaction, which has already
                    // ended.
                    var pphSums = GetAllPPHDowntimeSums();
                    DataCache.UpdateList(DataCache.CachedType.PPHDowntimeSum, pphSums, true, 0);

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

        public bool SyncPPHExludedDowntimeStatuses(List<PPHExcludedDowntimeIds> dxDowntimeIdList)
        {
            using (var db = GetOpenConnection())
            {
                SQLiteTransaction transaction = db.BeginTransaction();
                try
                {
                    string strCmd = "DELETE FROM PPHExcludedDowntimeIds"; //delete current
                    db.Execute(strCmd, transaction);

                    foreach (var id in dxDowntimeIdList)
                    {
                        string sql = "INSERT INTO PPHExcludedDowntimeIds (EquipmentStatusId) VALUES (@equipmentStatusId)";
                        db.Execute(sql, id, transaction);

                    }

                    transaction.Commit();

                    // The reload reuses this connection after the commit and pushes the re-read
                    // rows, not the input list, into the cache.
                    var ids = db.Query<PPHExcludedDowntimeIds>("SELECT * FROM PPHExcludedDowntimeIds").ToList();
                    DataCache.UpdateList(DataCache.CachedType.PPHExcludedDowntimeIds, ids, true, 0);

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

        /// <summary>
        /// Same upsert-then-prune scheme as SyncPlants, keyed on equipmentStatusTypeID. Rows are
        /// compared with Equals, and stale rows are pruned by key.
        /// </summary>
        public bool SyncEquipmentStatusTypes(List<EquipmentStatusType> dxEqStatusTypeList)
        {
            using (var db = GetOpenConnection())
            {

                SQLiteTransaction transaction = db.BeginTransaction();
                try
                {

                    var EquipmentStatusTypeList = db.Query<EquipmentStatusType>("Select * from [EquipmentStatusType]").ToList();

                    foreach (EquipmentStatusType equipment in dxEqStatusTypeList)
                    {
                        if (!EquipmentStatusTypeList.Exists(t => t.Equals(equipment)))
                        {
                            String strCmd = "DELETE FROM [EquipmentStatusType] where EquipmentStatusTypeID=@equipmentStatusTypeID";
                            // The delete binds only the key through an anonymous object; the
                            // insert then binds all five columns from the entity itself.
                            db.Execute(strCmd, new { equipmentStatusTypeID = equipment.equipmentStatusTypeID }, transaction);

                            string sql = "INSERT INTO [EquipmentStatusType] " +
                                    " ([EquipmentStatusTypeID] " +
                                    " ,[EquipmentStatusTypeName_ResourceKey] " +
                                    " ,[EquipmentStatusTypeStart] " +
                                    " ,[EquipmentStatusTypeEnd] " +
                                    " ,[EquipmentStatusType]) " +
                             " VALUES " +
                                    " (@equipmentStatusTypeID " +
                                    " ,@equipmentStatusTypeName_ResourceKey " +
                                    " ,@equipmentStatusTypeStart " +
                                    " ,@equipmentStatusTypeEnd " +
                                    " ,@equipmentStatusType)";

                            db.Execute(sql, equipment, transaction);
                        }
                    }

                    // As with plants, local rows whose ids are absent from the input are deleted.
                    if (EquipmentStatusTypeList.Count > 0)
                    {
                        foreach (var equipment in EquipmentStatusTypeList)
                        {
                            // Example: stored ids {1,2,3} and input ids {1,3} delete type 2. An
                            // input type 4 was inserted above and is not in the snapshot, so it is
                            // not considered here.
                            if (!dxEqStatusTypeList.Exists(t => t.equipmentStatusTypeID == equipment.equipmentStatusTypeID))
                            {
                                String strCmd = "DELETE FROM [EquipmentStatusType] where EquipmentStatusTypeID=@equipmentStatusTypeID";
                                db.Execute(strCmd, new { equipmentStatusTypeID = equipment.equipmentStatusTypeID }, transaction);
                            }

                        }
                    }

                    transaction.Commit();

                    DataCache.ClearCache(DataCache.CachedType.EquipmentStatusTypeList);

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

        /// <summary>
        /// Performs keyed upsert-then-prune on equipmentStatusID for the EquipmentStatus table,
        /// using the snapshot, Equals test, delete-then-insert and prune order of the other keyed
        /// syncs; the list holds EquipmentStatus entities.
        /// </summary>
        public bool SyncEquipmentStatus(List<EquipmentStatus> dxEqStatusTypeList)
        {
            using (var db = GetOpenConnection())
            {

                SQLiteTransaction transaction = db.BeginTransaction();
                try
                {

                    var EquipmentStatusList = db.Query<Entities.EquipmentStatus>("Select * from [EquipmentStatus]").ToList();

                    foreach (Entities.EquipmentStatus equipment in dxEqStatusTypeList)
                    {
                        if (!EquipmentStatusList.Exists(t => t.Equals(equipment)))
                        {
                            String strCmd = "DELETE FROM [EquipmentStatus] where EquipmentStatusID=@equipmentStatusID";
                            db.Execute(strCmd, new { equipmentStatusID = equipment.equipmentStatusID }, transaction);

                            // Eight columns are written, including EquipmentParentStatusId and
                            // NotesRequiredId, each bound from the entity property named like its
                            // @ parameter.
                            string sql = "INSERT INTO [EquipmentStatus] " +
                                    " ([EquipmentStatusID] " +
                                    " ,[EquipmentStatusTypeID] " +
                                    " ,[EquipmentStatusIdentifier] " +
                                    " ,[EquipmentStatusDescription] " +
                                    " ,[EquipmentStatusColor] " +
                                    " ,[EquipmentParentStatusId],[NotesRequiredId] " +
                                    " ,[StatusID]) " +
                             " VALUES " +
                                    " (@equipmentStatusID " +
                                    " ,@equipmentStatusTypeID " +
                                    " ,@equipmentStatusIdentifier " +
                                    " ,@equipmentStatusDescription " +
                                    " ,@equipmentStatusColor " +
                                    " ,@equipmentParentStatusId,@notesRequiredId " +
                                    " ,@statusID)";

                            db.Execute(sql, equipment, transaction);
                        }
                    }

                    // Local statuses whose ids are absent from the input are deleted.
                    if (EquipmentStatusList.Count > 0)
                    {
                        foreach (var equipment in EquipmentStatusList)
                        {
                            // A status present in the input is never deleted here, even if it was
                            // rewritten above.
                            if (!dxEqStatusTypeList.Exists(t => t.equipmentStatusID == equipment.equipmentStatusID))
                            {
                                String strCmd = "DELETE FROM [EquipmentStatus] where EquipmentStatusID=@equipmentStatusID";
                                db.Execute(strCmd, new { equipmentStatusID = equipment.equipmentStatusID }, transaction);
                            }

                        }
                    }

                    transaction.Commit();

                    DataCache.ClearCache(DataCache.CachedType.EquipmentStatusList);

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

        /// <summary>
        /// Performs keyed upsert-then-prune on equipmentStatusGroupId for EquipmentStatusGroup, in
        /// the same snapshot, Equals test, delete-then-insert and prune order as the other keyed
        /// syncs.
        /// </summary>
        public bool SyncEquipmentStatusGroup(List<EquipmentStatusGroup> dxEqStatusGroupList)
        {
            using (var db = GetOpenConnection())
            {

                SQLiteTransaction transaction = db.BeginTransaction();
                try
                {

                    var EquipmentStatusGroupList = db.Query<Entities.EquipmentStatusGroup>("Select * from [EquipmentStatusGroup]").ToList();

                    foreach (Entities.EquipmentStatusGroup equipment in dxEqStatusGroupList)
                    {
                        if (!EquipmentStatusGroupList.Exists(t => t.Equals(equipment)))
                        {
                            String strCmd = "DELETE FROM [EquipmentStatusGroup] where EquipmentStatusGroupId=@equipmentStatusGroupId";
                            db.Execute(strCmd, new { equipmentStatusGroupId = equipment.equipmentStatusGroupId }, transaction);

                            string sql = "INSERT INTO [EquipmentStatusGroup] " +
                                    "([EquipmentStatusGroupId]" +
                                    ",[equipmentStatusTypeId]" +
                                    ",[EquipmentStatusGroupName]" +
                                    ",[statusId]) " +
                             "VALUES " +
                                    "(@equipmentStatusGroupId " +
                                    ", @equipmentStatusTypeId," +
                                    "@equipmentStatusGroupName," +
                                    "@statusId)";

                            db.Execute(sql, equipment, transaction);
                        }
                    }

                    // Groups in the snapshot whose id is missing from the input are deleted, so an
                    // empty input removes every group; rows in
                    // EquipmentStatusGroup_EquipmentStatus are not touched by this method.
                    if (EquipmentStatusGroupList.Count > 0)
                    {
                        foreach (var equipmentStatusGroup in EquipmentStatusGroupList)
                        {
                            if (!dxEqStatusGroupList.Exists(t => t.equipmentStatusGroupId == equipmentStatusGroup.equipmentStatusGroupId))
                            {
                                String strCmd = "DELETE FROM [EquipmentStatusGroup] where EquipmentStatusGroupId=@equipmentStatusGroupId";
                                db.Execute(strCmd, new { equipmentStatusGroupId = equipmentStatusGroup.equipmentStatusGroupId }, transaction);
                            }

                        }
                    }

                    transaction.Commit();

                    DataCache.ClearCache(DataCache.CachedType.EquipmentStatusGroupList);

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

        /// <summary>
        /// The link table has no single id. A row is identified by the pair of
        /// equipmentStatusGroupId and equipmentStatusid, and both the replace and the prune use
        /// that pair.
        /// </summary>
        public bool SyncEquipmentStatusGroup_EquipmentStatus(List<EquipmentStatusGroup_EquipmentStatus> dxEquipmentStatusGroupEquipmentStatusList)
        {
            using (var db = GetOpenConnection())
            {

                SQLiteTransaction transaction = db.BeginTransaction();
                try
                {

                    var equipmentStatusGroupEquipmentStatusList = db.Query<EquipmentStatusGroup_EquipmentStatus>("Select * from [EquipmentStatusGroup_EquipmentStatus]").ToList();

                    foreach (var equipmentStatusGroupEquipmentStatus in dxEquipmentStatusGroupEquipmentStatusList)
                    {
                        if (!equipmentStatusGroupEquipmentStatusList.Exists(t => t.Equals(equipmentStatusGroupEquipmentStatus)))
                        {
                            String strCmd = "DELETE FROM [EquipmentStatusGroup_EquipmentStatus] where EquipmentStatusGroupId=@equipmentStatusGroupId AND EquipmentStatusid=@equipmentStatusid ";
                            // The entity itself is the parameter object, so Dapper takes both
                            // @equipmentStatusGroupId and @equipmentStatusid from its properties.
                            db.Execute(strCmd, equipmentStatusGroupEquipmentStatus, transaction);

                            string sql = "INSERT INTO [EquipmentStatusGroup_EquipmentStatus] " +
                                    "([EquipmentStatusid] " +
                                    ",[EquipmentStatusGroupId]) " +
                             "VALUES " +
                                    "(@equipmentStatusid " +
                                    ",@equipmentStatusGroupId)";


                            db.Execute(sql, equipmentStatusGroupEquipmentStatus, transaction);
                        }
                    }

                    // Local links absent from the input are pruned, even when the counts match.
                    if (equipmentStatusGroupEquipmentStatusList.Count > 0)
                    {
                        foreach (var equipmentStatusGroupEquipmentStatus in equipmentStatusGroupEquipmentStatusList)
                        {
                            // Example: with stored pairs (1,10) and (1,11) and input pairs (1,10)
                            // and (2,11), this loop deletes (1,11), while (2,11) was inserted
                            // above. The pair decides, not either id alone.
                            if (!dxEquipmentStatusGroupEquipmentStatusList.Exists(t => t.equipmentStatusGroupId == equipmentStatusGroupEquipmentStatus.equipmentStatusGroupId && t.equipmentStatusid == equipmentStatusGroupEquipmentStatus.equipmentStatusid))
                            {
                                String strCmd = "DELETE FROM [EquipmentStatusGroup_EquipmentStatus] where EquipmentStatusGroupId=@equipmentStatusGroupId AND EquipmentStatusid=@equipmentStatusid ";
                                db.Execute(strCmd, equipmentStatusGroupEquipmentStatus, transaction);
                            }
                        }
                    }

                    transaction.Commit();

                    DataCache.ClearCache(DataCache.CachedType.EquipmentStatusGroupEquipmentStatusList);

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

        /// <summary>
        /// Fully replaces CurrentEquipmentStatus with the given events: no existing row is compared
        /// or kept, so an empty list clears the table. The cache entry is cleared only after the
        /// commit.
        /// </summary>
        public bool SyncCurrentEquipmentStatus(List<CurrentEquipmentStatus> dxEqStatusEventsList)
        {
            using (var db = GetOpenConnection())
            {

                SQLiteTransaction transaction = db.BeginTransaction();
                try
                {


                    // Deleting inside the transaction means a failed insert rolls the delete back
                    // too, so the previous rows come back instead of a partly filled table.
                    string sql = "DELETE FROM [CurrentEquipmentStatus] ; ";
                    db.Execute(sql, transaction);


                    foreach (CurrentEquipmentStatus currentEquipmentEvent in dxEqStatusEventsList)
                    {



                        string strCmd = "INSERT INTO [CurrentEquipmentStatus] " +
                                            "([EquipmentID] " +
                                            ",[EquipmentStatusID]  " +
                                            ",[TimeStamp] " +
                                            ",[Notes]" +
                                            ",[CurrentlyActive]) " +
                                     "VALUES " +
                                            "(@equipmentID " +
                                            ",@equipmentStatusID " +
                                            ",@timeStamp " +
                                            ",@notes" +
                                            ",@currentlyActive)";


                        // Each event supplies equipmentID, equipmentStatusID, timeStamp, notes and
                        // currentlyActive through its properties.
                        db.Execute(strCmd, currentEquipmentEvent, transaction);
                    }

                    transaction.Commit();

                    DXLogger.Debug("##Clear Cache - SyncCurrentEquipmentStatus");
                    DataCache.ClearCache(DataCache.CachedType.CurrentEquipmentStatusList);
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

        /// <summary>
        /// Applies the same full replacement as SyncCurrentEquipmentStatus to CurrentEquipmentPart,
        /// writing equipment id, partNumber, time stamp and active flag for each item, then
        /// clearing its cache entry after the commit.
        /// </summary>
        public bool SyncCurrentEquipmentPart(List<CurrentEquipmentPart> dxEqPartList)
        {
            using (var db = GetOpenConnection())
            {

                SQLiteTransaction transaction = db.BeginTransaction();
                try
                {


                    string sql = "DELETE FROM [CurrentEquipmentPart]; ";
                    db.Execute(sql, transaction);

                    // Each item becomes one insert with no check against other items, so repeated
                    // entries in the input are inserted as given.
                    foreach (CurrentEquipmentPart equipmentPart in dxEqPartList)
                    {
                        string strCmd = "INSERT INTO [CurrentEquipmentPart] " +
                                            "([EquipmentID] " +
                                            ",[partNumber] " +
                                            ",[TimeStamp] " +
                                            ",[CurrentlyActive]) " +
                                     "VALUES " +
                                            "(@equipmentID " +
                                            ",@partNumber " +
                                            ",@timeStamp " +
                                            ",@currentlyActive)";


                        db.Execute(strCmd, equipmentPart, transaction);
                    }

                    transaction.Commit();

                    DataCache.ClearCache(DataCache.CachedType.CurrentEquipmentPartList);

                    return true;

                }
                catch (Exception ex)
                {
                    // On failure the rollback restores the rows deleted at the start, the
                    // exception is logged, and false is returned.
                    transaction.Rollback();
                    DXLogger.Exception(ex);

                }

            }
            return false;
        }

    }
}
