/*
 * Keeps a local SQLite database in step with lists passed in (current part counts, messaging
 * templates, equipment status group assignments) and serves lookup lists from it, mostly through
 * DataCache. Each sync method wraps all its deletes and inserts in one transaction, logs any
 * exception and returns false after rolling back, and returns true after commit. The getters
 * return the cached list when there is one; otherwise they query the database and store the result
 * in the cache, so later calls skip the database until that cache entry is cleared. Each database
 * call opens its own connection through GetOpenConnection, which first creates missing tables and
 * retries the open. Equipment lookups by id all go through the cached GetAllEquipment list, and
 * the part count tune-up depends on them to skip unknown equipment and to find each one's time
 * zone.
 */
using Dapper;
using Devart.Data.SQLite;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXDB
{
    /// <summary>
    /// Contains all 'equipment' related methods.
    /// </summary>
    public partial class EquipmentDB
    {
        //--------------------------------------------------------------------------
        #region public methods
        /// <summary>
        /// Sync the current equipment part count list
        /// </summary>
        /// <param name="dxEqPartCountList">List of current equipment part counts</param>
        /// <returns>bool</returns>
        public bool SyncCurrentEquipmentPartCount(List<CurrentEquipmentPartCount> dxEqPartCountList)
        {
            // The connection comes from GetOpenConnection and is disposed by this using block when
            // the method returns or the catch finishes.
            using (SQLiteConnection cnn = GetOpenConnection())
            {
                // One transaction covers the delete and every insert, so a failure partway through
                // rolls the table back to its previous rows instead of leaving it empty or half
                // filled.
                SQLiteTransaction transaction = cnn.BeginTransaction();
                try
                {
                    // The table is fully replaced rather than merged: all rows go, then the input
                    // rows are inserted. An empty input list leaves the table empty and still
                    // returns true, and a null list throws inside the try, so it is logged and
                    // returns false.
                    string sqlDeleteStatement = "DELETE FROM [CurrentEquipmentPartCount]; ";
                    cnn.Execute(sqlDeleteStatement, transaction);

                    foreach (CurrentEquipmentPartCount item in dxEqPartCountList)
                    {
                        // A null part number is replaced with an empty string before the insert.
                        // This changes the caller's object, since the loop variable refers to the
                        // list element itself.
                        if (item.partNumber == null) 
                        { 
                            item.partNumber = string.Empty; 
                        }
                        
                        string sqlInsertStatement = "INSERT INTO [CurrentEquipmentPartCount] " +
                            "([equipmentId] ,[partNumber], [partCountId], [quantity], [shiftId], [notes], [lastTimeStamp] ) " +
                            "VALUES (@equipmentId ,@partNumber, @partCountId, @quantity, @shiftId, @notes, @lastTimeStamp)";
                        // Dapper fills each @ parameter from the item property with the same name.
                        cnn.Execute(sqlInsertStatement, item, transaction);
                    }

                    transaction.Commit();

                    // The cache is cleared only after a successful commit, so the next read of
                    // current part counts reloads the committed rows.
                    DataCache.ClearCache(DataCache.CachedType.CurrentPartCount);

                    return true;
                }
                catch (Exception ex)
                {
                    // Any exception from the delete, an insert or the commit is logged and
                    // swallowed here, so callers see only the false return value.
                    transaction.Rollback();
                    DXLogger.Exception(ex, "");
                }
            }
            return false;
        }

        /// <summary>
        /// Performing a Tuneup on the 'CurrentEquipmentPartCount' tables
        /// </summary>
        /// <returns>bool</returns>
        public bool TuneupCurrentEquipmentPartCount()
        {
            using (SQLiteConnection cnn = GetOpenConnection())
            {
                SQLiteTransaction transaction = cnn.BeginTransaction();
                try
                {
                    // The part count rows are read through m_partDB, and the distinct equipment
                    // ids in them decide which equipment is processed. For example, rows for
                    // equipment 5, 5 and 8 give two passes.
                    var allCurrentEqPCounts = m_partDB.GetCurrentEquipmentPartCountEvent();
                    var equipmentIds = allCurrentEqPCounts.Select(x => x.equipmentId).Distinct().ToList();
                    // A single timestamp is taken once, so every equipment is judged against the
                    // same "now" however long the loop runs.
                    DateTime timeNow = DateTime.Now;

                    PartsDB partsDB = new PartsDB();
                    foreach (int eId in equipmentIds)
                    {
                        // Rows whose equipment id is not in the cached equipment list are skipped.
                        // This also avoids GetPartStartUseDateLocal, which needs the equipment to
                        // exist.
                        if (GetEquipmentByID(eId) == null)
                        {
                            continue;
                        }

                        DateTime equipmentLocalPartUseStartDate = GetPartStartUseDateLocal(eId);

                        // The helper gets this equipment's local part use start date together with
                        // all rows, and returns the rows for this equipment that are to be
                        // deleted.
                        List<CurrentEquipmentPartCount> equipmentPartCountNewList =
                            PartNumberHelper.ProcessCurrentPartCountByEquipment(timeNow, equipmentLocalPartUseStartDate, eId, allCurrentEqPCounts);

                        if (equipmentPartCountNewList.Count > 0)
                        { 
                            // The deletes are given this method's open connection, and the commit
                            // below ends this method's transaction.
                            partsDB.DeleteCurrentEquipmentPartCounts(cnn, equipmentPartCountNewList); 
                        }
                    }
                    transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    Elleza.DX.Common.Logging.DXLogger.Exception(ex, "");
                }
            }
            return false;
        }

        /// <summary>
        /// Sync the messaging templates list
        /// </summary>
        /// <param name="p_templates">messaging templates to sync</param>
        /// <returns></returns>
        public bool SyncMessagingTemplates(List<MessagingTemplate> p_templates)
        {
            using (SQLiteConnection cnn = GetOpenConnection())
            {
                SQLiteTransaction transaction = cnn.BeginTransaction();
                try
                {
                    // The stored templates are read once before any change. Both passes below
                    // compare against this snapshot, not against the table as it changes.
                    var templates = cnn.Query<MessagingTemplate>("Select * from [MessagingTemplate]").ToList();

                    foreach (MessagingTemplate template in p_templates)
                    {
                        // An input template that no stored template Equals is written by deleting
                        // any row with its id and then inserting it, which acts as an
                        // insert-or-replace. Templates already stored unchanged are left alone.
                        if (!(templates.Exists(t => t.Equals(template))))
                        {

                            string sqlInsertStatement2 =
                                "DELETE FROM [MessagingTemplate] where messagingTemplateId=@messagingTemplateId";
                            string sqlInsertStatement =
                            "insert into MessagingTemplate (messagingTemplateId, messagingTemplateName, messageSubject, messageBody) values (@messagingTemplateId, @messagingTemplateName, @messageSubject, @messageBody)";

                            // The delete runs before the insert so that a changed template
                            // replaces its old row instead of adding a second row with the same
                            // id.
                            cnn.Execute(sqlInsertStatement2, new
                            {
                                messagingTemplateId =
                             template.messagingTemplateId
                            }, transaction);

                            cnn.Execute(sqlInsertStatement, template, transaction);

                        }

                    }

                    // The pass that removes stored templates missing from the input list runs
                    // whenever any templates were stored.
                    if (templates.Count > 0)
                    {
                        // This pass matches by id only. Example: stored ids {1, 2} and input ids
                        // {2, 3} with template 2 changed. The first pass rewrites 2 and inserts 3,
                        // and this pass deletes 1. An empty input list deletes every stored
                        // template.
                        foreach (MessagingTemplate plant in templates)
                        {
                            if (!(p_templates.Exists(t => t.messagingTemplateId == plant.messagingTemplateId)))
                            {
                                string sqlInsertStatement =
                                "DELETE FROM [MessagingTemplate] where messagingTemplateId=@messagingTemplateId";

                                cnn.Execute(sqlInsertStatement, new { messagingTemplateId = plant.messagingTemplateId }, transaction);
                            }

                        }
                    }

                    transaction.Commit();
                    // The template cache is cleared after the commit so GetAllMessagingTemplates
                    // and GetMessagingTemplateByName reload the synced rows.
                    DataCache.ClearCache(DataCache.CachedType.MessagingTemplateList);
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
        /// Obtains the required input data for the 'DetermineWhenPartNumbersStarted' method.
        /// </summary>
        /// <param name="p_equipmentId"></param>
        /// <returns></returns>
        public DateTime GetPartStartUseDateLocal(int p_equipmentId)
        {
            // The id must exist in the equipment list. An unknown id gives null here, and reading
            // timeZone then throws. The time zone comes from the Plant join in GetAllEquipment.
            Equipment eq = GetEquipmentByID(p_equipmentId);
            return GetPartStartUseDate(p_equipmentId, eq.timeZone);
        }

        /// <summary>
        /// Passes the equipment's time zone id to m_partDB, with null for the last two arguments.
        /// </summary>
        public virtual DateTime GetPartStartUseDate(int p_equipmentId, string equipmentTimeZoneId)
        {
            return m_partDB.GetPartStartUseDate(p_equipmentId, equipmentTimeZoneId, null, null);
        }

        /// <summary>
        /// Uses the same two-pass sync as SyncMessagingTemplates, but the key is the pair of status
        /// group id and equipment id. This method does not clear any cache.
        /// </summary>
        public bool SyncEquipmentStatusGroupAssignment(List<EquipmentStatusGroupAssignment> dxEqStatusTypeList)
        {
            using (SQLiteConnection cnn = GetOpenConnection())
            {
                SQLiteTransaction transaction = cnn.BeginTransaction();
                try
                {
                    // A snapshot of the stored assignments, taken before changes, used by both
                    // passes.
                    var assignments =
                        cnn.Query<EquipmentStatusGroupAssignment>(
                            "Select * from [EquipmentStatusGroupAssignment]").ToList();

                    foreach (EquipmentStatusGroupAssignment equipmentStatusGroup in dxEqStatusTypeList)
                    {
                        if (!(assignments.Exists(
                            t => t.Equals(equipmentStatusGroup))))
                        {
                            // An input pair that no stored row Equals is deleted by the pair and
                            // reinserted, so it never ends up stored twice.
                            string sqlInsertStatement2 =
                                "DELETE FROM [EquipmentStatusGroupAssignment] where equipmentStatusGroupId=@equipmentStatusGroupId AND equipmentId = @equipmentId";
                            string sqlInsertStatement =
                            "INSERT INTO [EquipmentStatusGroupAssignment] ([equipmentStatusGroupId],[equipmentId]) " +
                                                   "VALUES (@equipmentStatusGroupId, @equipmentId)";

                            cnn.Execute(sqlInsertStatement2, new { equipmentStatusGroupId = equipmentStatusGroup.equipmentStatusGroupId, equipmentId = equipmentStatusGroup.equipmentId }, transaction);


                            cnn.Execute(sqlInsertStatement, equipmentStatusGroup, transaction);

                        }

                    }

                    // Stored pairs missing from the input are removed, even when the counts match.
                    if (assignments.Count > 0)
                    {
                        // Each stored pair missing from the input is deleted. Example: stored
                        // (1,10) and (2,10), input (2,10) and (2,11). (2,11) is inserted and
                        // (1,10) is removed.
                        foreach (EquipmentStatusGroupAssignment equipmentStatusGroup in assignments)
                        {
                            if (!(dxEqStatusTypeList.Exists(
                            t => t.equipmentStatusGroupId == equipmentStatusGroup.equipmentStatusGroupId && t.equipmentId == equipmentStatusGroup.equipmentId)))
                            {
                                string sqlInsertStatement =
                                "DELETE FROM [EquipmentStatusGroupAssignment] where equipmentStatusGroupId=@equipmentStatusGroupId AND equipmentId = @equipmentId";

                                cnn.Execute(sqlInsertStatement, new { equipmentStatusGroupId = equipmentStatusGroup.equipmentStatusGroupId, equipmentId = equipmentStatusGroup.equipmentId }, transaction);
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
        /// Returns an open connection to the local database.
        /// </summary>
        /// <returns></returns>
        private SQLiteConnection GetOpenConnection()
        {
            // The schema check runs before every connection, so each caller works against tables
            // that exist even on a fresh database file.
            DXDBSchema.CreateMissingTables(m_connectionString);
            SQLiteConnection cnn = new SQLiteConnection(m_connectionString);
            // Open is wrapped in RetryAction under the name "GetOpenConnection". The caller owns
            // the returned open connection and must dispose it.
            RetryAction(cnn.Open, "GetOpenConnection");
            return cnn;
        }

        public virtual Equipment GetEquipmentByID(int id)
        {
            // The id is looked up in the cached equipment list rather than by a query. Callers in
            // this class check the result for null.
            return EquipmentHelper.GetEquipmentByIdFromLists(id, GetAllEquipment());
        }

        /// <summary>
        /// Returns the name of the equipment from its id. 
        /// Returns null if not valid id.
        /// </summary>
        /// <param name="pEquipmentId"></param>
        /// <returns></returns>
        public string GetEquipmentName(int pEquipmentId)
        {
            // Ids below 1 return null before the equipment list is loaded at all.
            if (pEquipmentId < 1)
            {
                return null;
            }
            Equipment eq = GetEquipmentByID(pEquipmentId);
            if (eq == null)
            {
                return null;
            }
            return eq.equipmentName;
        }


        /// <summary>
        /// Cached after the first load. The SQL in this method is the only source of each
        /// equipment's timeZone.
        /// </summary>
        public virtual List<Equipment> GetAllEquipment()
        {
            var list = DataCache.GetList<Equipment>(DataCache.CachedType.EquipmentList);
            if (list != null) return list;

            using (SQLiteConnection cnn = GetOpenConnection())
            {
                // The inner join drops any equipment whose plantId has no Plant row, so such
                // equipment is invisible to GetEquipmentByID. timeZone is taken from the plant,
                // not from the Equipment table.
                var returnList =
                    cnn.Query<Equipment>(
                        "Select [Equipment].*, [plant].timeZone as timeZone FROM [Equipment] INNER JOIN [Plant] ON [Equipment].plantId = [Plant].plantId ").ToList();

                DataCache.UpdateList(DataCache.CachedType.EquipmentList, returnList);

                return returnList;
            }
        }

        /// <summary>
        /// Not cached: every call opens a connection and queries the table.
        /// </summary>
        public List<EquipmentGroup> GetAllEquipmentGroups()
        {
            using (SQLiteConnection cnn = GetOpenConnection())
            {
                return cnn.Query<EquipmentGroup>("Select * from [EquipmentGroup]").ToList();
            }
        }

        public EquipmentGroup GetEquipmentGroupByEquipmentId(int equipmentId)
        {
            using (SQLiteConnection cnn = GetOpenConnection())
            {
                // The group is found through the equipment row's equipmentGroupId, joined in the
                // where clause.
                var sqlSelectStatement = "SELECT eg.* FROM [EquipmentGroup] eg, [Equipment] e ";
                sqlSelectStatement += " where e.equipmentId = @equipmentId ";
                sqlSelectStatement += " and e.equipmentGroupId = eg.equipmentGroupId ";

                var equipmentGroup = cnn.Query<EquipmentGroup>(sqlSelectStatement, new { equipmentId = equipmentId }).FirstOrDefault();
                // When the equipment or its group is missing, an empty EquipmentGroup is returned,
                // so callers never get null.
                if (equipmentGroup == null)
                {
                    equipmentGroup = new EquipmentGroup();
                }

                return equipmentGroup;

            }
        }
        /// <summary>
        /// Returns a list of all Equipment_ShiftGroups from the Local Databases.
        /// </summary>
        /// <returns>List of Equipment_ShiftGroups</returns>
        public List<Equipment_ShiftGroup> GetAllEquipmentShiftGroups()
        {
            var list = DataCache.GetList<Equipment_ShiftGroup>(DataCache.CachedType.EquipmentShiftGroupList);
            if (list != null) return list;

            using (SQLiteConnection cnn = GetOpenConnection())
            {
                // Read with a plain data reader, so only equipmentId and shiftGroupId are filled
                // in each returned object.
                SQLiteCommand cm = cnn.CreateCommand();
                cm.CommandText = "SELECT * FROM [Equipment_ShiftGroup]";

                List<Equipment_ShiftGroup> returnData = new List<Equipment_ShiftGroup>();

                using (SQLiteDataReader dr = cm.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        returnData.Add(new Equipment_ShiftGroup()
                        {
                            equipmentId = dr.GetInt32("equipmentId"),
                            shiftGroupId = dr.GetInt32("shiftGroupId")
                        });
                    }
                }

                DataCache.UpdateList(DataCache.CachedType.EquipmentShiftGroupList, returnData);

                return returnData;
            }
        }

        /// <summary>
        /// Plants are cached after the first load, like equipment.
        /// </summary>
        public List<Plant> GetAllPlants()
        {
            var list = DataCache.GetList<Plant>(DataCache.CachedType.PlantList);
            if (list != null) return list;

            using (SQLiteConnection cnn = GetOpenConnection())
            {
                var returnList = cnn.Query<Plant>("Select * from [Plant]").ToList();

                DataCache.UpdateList(DataCache.CachedType.PlantList, returnList);

                return returnList;
            }
        }

        /// <summary>
        /// This cache entry is cleared by SyncMessagingTemplates after each successful sync.
        /// </summary>
        public List<MessagingTemplate> GetAllMessagingTemplates()
        {
            var list = DataCache.GetList<MessagingTemplate>(DataCache.CachedType.MessagingTemplateList);
            if (list != null) return list;

            using (SQLiteConnection cnn = GetOpenConnection())
            {
                var returnList = cnn.Query<MessagingTemplate>("Select * from [MessagingTemplate]").ToList();

                DataCache.UpdateList(DataCache.CachedType.MessagingTemplateList, returnList);

                return returnList;
            }
        }

        public MessagingTemplate GetMessagingTemplateByName(string templateName)
        {
            // The name is resolved against the cached template list, so no query runs once the
            // cache is filled.
            return MessagingTemplateHelper.GetMessagingTemplateByNameFromLists(templateName, GetAllMessagingTemplates());
        }

        /// <summary>
        /// Cached after the first load, with UpdateList called with true.
        /// </summary>
        public List<PPHDowntimeSum> GetAllPPHDowntimeSums()
        {
            var list = DataCache.GetList<PPHDowntimeSum>(DataCache.CachedType.PPHDowntimeSum);
            if (list != null) return list;

            using (SQLiteConnection cnn = GetOpenConnection())
            {
                var returnList = cnn.Query<PPHDowntimeSum>("SELECT * FROM PPHDowntimeSum").ToList();

                DataCache.UpdateList(DataCache.CachedType.PPHDowntimeSum, returnList, true);

                return returnList;
            }
        }

        /// <summary>
        /// Same cache-then-query pattern as the downtime sums, with true passed to UpdateList.
        /// </summary>
        public List<PPHExcludedDowntimeIds> GetAllPPHExcludedDowntimeIds()
        {
            var list = DataCache.GetList<PPHExcludedDowntimeIds>(DataCache.CachedType.PPHExcludedDowntimeIds);
            if (list != null) return list;

            using (SQLiteConnection cnn = GetOpenConnection())
            {
                var returnList =
                    cnn.Query<PPHExcludedDowntimeIds>("SELECT * FROM PPHExcludedDowntimeIds").ToList();

                DataCache.UpdateList(DataCache.CachedType.PPHExcludedDowntimeIds, returnList, true);

                return returnList;
            }
        }

        /// <summary>
        /// Status types are cached after the first load and feed GetAllEquipmentsGeneralStatuses.
        /// </summary>
        public List<EquipmentStatusType> GetAllEquipmentStatusTypes()
        {
            var list = DataCache.GetList<EquipmentStatusType>(DataCache.CachedType.EquipmentStatusTypeList);
            if (list != null) return list;

            using (SQLiteConnection cnn = GetOpenConnection())
            {
                var returnList =
                    cnn.Query<EquipmentStatusType>("Select * from [EquipmentStatusType]").ToList();


                DataCache.UpdateList(DataCache.CachedType.EquipmentStatusTypeList, returnList, true);

                return returnList;
            }
        }


        /// <summary>
        /// The status list is used both here and to fill in missing type ids in
        /// GetAllCurrentEquipmentStatuses.
        /// </summary>
        public List<EquipmentStatus> GetAllStatuses()
        {
            var list = DataCache.GetList<EquipmentStatus>(DataCache.CachedType.EquipmentStatusList);
            if (list != null) return list;

            using (SQLiteConnection cnn = GetOpenConnection())
            {
                var returnList =
                    cnn.Query<EquipmentStatus>("Select * from [EquipmentStatus]").ToList();

                DataCache.UpdateList(DataCache.CachedType.EquipmentStatusList, returnList, true);

                return returnList;
            }
        }

        public List<EquipmentStatusData> GetAllEquipmentStatuses2FromLists()
        {
            // Combines the cached equipment list and the status list through EquipmentHelper.
            return EquipmentHelper.GetAllEquipmentStatuses2FromLists(GetAllEquipment(),
                GetAllStatuses());
        }
        /// <summary>
        /// Gets all the CurrentEquipmentStatuses from the Local Databases.
        /// </summary>
        /// <param name="pEquipipmentIds"></param>
        /// <returns></returns>
        public List<CurrentEquipmentStatus> GetAllCurrentEquipmentStatuses(int[] pEquipipmentIds = null)
        {
            // On a cache hit, a non-null id array filters the list into a new list, so the cached
            // list keeps every row. Without ids, the cached list itself is returned.
            var currStatuses = DataCache.GetList<CurrentEquipmentStatus>(DataCache.CachedType.CurrentEquipmentStatusList);
            if (currStatuses != null) 
            {
                if (pEquipipmentIds != null)
                {
                    currStatuses = currStatuses.Where(x => pEquipipmentIds.Contains(x.equipmentID)).ToList();
                }

                return currStatuses;
            }
            using (SQLiteConnection cnn = GetOpenConnection())
            {
                var currentEquipmentStatusList =
                    cnn.Query<CurrentEquipmentStatus>("Select * from [CurrentEquipmentStatus]").ToList();

                List<EquipmentStatus> equipmentStatuses = GetAllStatuses();

                // Rows stored with type id 0 get the type id of the EquipmentStatus that has the
                // same status id. Example: a row with status 7 and type 0, and status 7 with type
                // 3, gives type 3. Rows with no matching status keep 0.
                foreach (CurrentEquipmentStatus currentEquipmentStatus in currentEquipmentStatusList.Where(x => x.equipmentStatusTypeID == 0).ToList())
                {
                    EquipmentStatus matchingEqStatus =
                        equipmentStatuses.Where(
                                x => x.equipmentStatusID == currentEquipmentStatus.equipmentStatusID).FirstOrDefault();

                    if (matchingEqStatus != null)
                    {
                        currentEquipmentStatus.equipmentStatusTypeID = matchingEqStatus.equipmentStatusTypeID;
                    }
                }

                // The full list with the filled-in type ids is cached before any filtering, so a
                // later call with different ids still finds every row.
                DataCache.UpdateList(DataCache.CachedType.CurrentEquipmentStatusList, currentEquipmentStatusList, true);


                if (pEquipipmentIds != null)
                {
                    currentEquipmentStatusList = currentEquipmentStatusList.Where(x => pEquipipmentIds.Contains(x.equipmentID)).ToList();
                }

                return currentEquipmentStatusList;
            }
        }

        /// <summary>
        /// The id filter applies only to the current statuses. The status and status type lists are
        /// passed whole.
        /// </summary>
        public List<DEEquipmentStatusDetail> GetAllEquipmentsGeneralStatuses(int[] pEquipmentIds = null)
        {
            return EquipmentHelper.GetAllEquipmentsGeneralStatusesFromLists(GetAllStatuses(), 
                GetAllEquipmentStatusTypes(), GetAllCurrentEquipmentStatuses(pEquipmentIds));
        }
        #endregion //Public Methods

    }


}
