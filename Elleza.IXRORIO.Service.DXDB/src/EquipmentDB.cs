/*
 * Keeps the local equipment, custom-variable, shift-group and group tables and the in-memory
 * DataCache in step with lists passed in by the caller, and works out which statuses each piece of
 * equipment offers. Most sync methods run inside one transaction and follow one of two patterns.
 * The full-replace pattern deletes every row and then inserts the new list. The reconcile pattern
 * deletes and re-inserts each incoming row that is not Equal to a stored row, then deletes stored
 * rows whose id is absent from the incoming list. On success the matching cache list is cleared
 * after the commit; on an exception the transaction is rolled back, the error is logged and false
 * is returned where the method returns a value. GetAllEquipmentStatuses merges three lists loaded
 * by other members of this partial class and narrows them per equipment through
 * getEquimentStatusAssignedByStatusType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.Data.SqlClient;
using Dapper;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXDB.Entities;
using System.Data;
using Elleza.DX.Common.Logging;

namespace Elleza.IXRORIO.Service.DXDB
{
    public partial class EquipmentDB
    {
        public const string InCycle = "EquipmentStatusTypeName.InCycle";
        public const string PlannedDowntime = "EquipmentStatusTypeName.PlannedDowntime";
        public const string UnplannedDowntime = "EquipmentStatusTypeName.UnplannedDowntime";

        #region Private variables ...

        /// <summary>
        /// The constructors pass this same string to every helper DB object they create, so all of
        /// the helpers share one database.
        /// </summary>
        private readonly string m_connectionString;
        private readonly ShiftDB m_oShiftDB;
        private readonly PartsDB m_partDB;
        private readonly IdealTimeDB m_idealTimeDB;
        private readonly WorkOrderDB m_workOrderDB;
        private readonly UserDB m_userDB;
        /// <summary>
        /// This field is not readonly because the NoteHistoryDB property assigns it on first
        /// access.
        /// </summary>
        private NoteHistoryDB m_noteHistoryDB;
        private readonly SettingDB m_settingDB;
        private int m_previouslyActivePlannedDowntimeStatus;

        #endregion Private variables ...
       public EquipmentDB()
        {
            // ConnectionStrings returns null for a missing name, so if no "SQLLiteDB" entry is
            // configured, reading .ConnectionString throws a NullReferenceException here. In this
            // constructor SettingDB is built without the connection string.
            m_connectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;
            m_oShiftDB = new ShiftDB(m_connectionString);
            m_partDB = new PartsDB(m_connectionString);
            m_idealTimeDB = new IdealTimeDB(m_connectionString);
            m_workOrderDB = new WorkOrderDB(m_connectionString);
            m_userDB = new UserDB(m_connectionString);
            m_settingDB = new SettingDB();
        }

        #region Constructors ...

        /// <summary>
        /// This constructor uses the given connection string, also for its SettingDB.
        /// </summary>
        protected internal EquipmentDB(string connectionString)
        {
            m_connectionString = connectionString;
            m_oShiftDB = new ShiftDB(m_connectionString);
            m_partDB = new PartsDB(m_connectionString);
            m_idealTimeDB = new IdealTimeDB(m_connectionString);
            m_workOrderDB = new WorkOrderDB(m_connectionString);
            m_userDB = new UserDB(m_connectionString);
            m_settingDB = new SettingDB(m_connectionString);
        }

        #endregion Constructors ...


        #region Public Properties ...

        public NoteHistoryDB NoteHistoryDB
        {
            get
            {
                // The instance is created on the first get, using the parameterless constructor,
                // and every later get returns that same instance.
                if (m_noteHistoryDB == null)
                {
                    m_noteHistoryDB = new NoteHistoryDB();
                }
                return m_noteHistoryDB;
            }
        }

        #endregion Public Properties ...   
        /// <summary>
        /// Replaces the whole Equipment_ShiftGroup table with the given rows. Returns true after
        /// the commit and false after a rollback.
        /// </summary>
        public bool SyncEquipmentShiftGroups(List<Equipment_ShiftGroup> dxShiftBreaks)
        {
            using (var conn = GetOpenConnection())
            {
                // The delete and all inserts share this transaction, so a failing insert rolls
                // back to the previous rows rather than leaving the table half empty.
                var transaction = conn.BeginTransaction();
                try
                {
                    string sqlString = "DELETE FROM [Equipment_ShiftGroup] ; ";
                    conn.Execute(sqlString, null, transaction);

                    // An empty list leaves the table empty and still returns true. A null list
                    // throws inside the try, so the table is rolled back and the method returns
                    // false.
                    foreach (Equipment_ShiftGroup shiftBreak in dxShiftBreaks)
                    {
                        sqlString = "INSERT INTO [Equipment_ShiftGroup] ([equipmentId] ,[shiftGroupId] ) " +
                        "VALUES (@equipmentId ,@shiftGroupId )";
                        conn.Execute(sqlString, shiftBreak, transaction);
                    }
                    transaction.Commit();

                    // The cache is cleared only after a successful commit; when an error occurs,
                    // the cached list is left untouched.
                    DataCache.ClearCache(DataCache.CachedType.EquipmentShiftGroupList);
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
        /// Reconciles the CustomVariable table with restVariables. The method returns nothing, so a
        /// failure is only logged and the caller cannot detect it.
        /// </summary>
        public void SyncCustomVariables(List<CustomVariable> restVariables)
        {
            using (var conn = GetOpenConnection())
            {
                var transaction = conn.BeginTransaction();
                try
                {
                    // Get current data from DB
                    List<CustomVariable> dxVariables = conn.Query<CustomVariable>("Select * from [CustomVariable]", null, transaction).ToList();

                    // Update entries
                    foreach (CustomVariable variable in restVariables)
                    {
                        // The comparison uses Equals as the entity defines it. Any incoming
                        // variable with no equal stored row is deleted by id and inserted again,
                        // which works as an upsert. Example: stored {1, 2} and incoming {2
                        // changed, 3} gives delete+insert for 2 and insert for 3 (its delete
                        // removes nothing). dxVariables is read once before the loop, so for
                        // duplicate incoming ids the last one wins.
                        if (!dxVariables.Exists(t => t.Equals(variable)))
                        {
                            // Remove existing entity
                            string sqlString = "DELETE FROM [CustomVariable] where customVariableId=@customVariableId";
                            conn.Execute(sqlString, variable, transaction);

                            // Add new entity
                            sqlString = "INSERT INTO [CustomVariable] ([customVariableId],[CustomVariableName],[CustomVariableDescription],[CustomVariableTypeId],[statusid]) " +
                            "VALUES (@customVariableId, @customVariableName, @customVariableDescription,@customVariableTypeId,@statusid)";
                            conn.Execute(sqlString, variable, transaction);
                        }
                    }

                    // Remove items
                    if (dxVariables.Count > 0)
                    {
                        // The removal pass deletes local variables whose id is absent from the
                        // incoming list.
                        foreach (CustomVariable variable in dxVariables)
                        {
                            // Only ids are compared in this pass. A stored row whose id also
                            // appears in restVariables survives here even if the update pass
                            // replaced its contents.
                            if (!restVariables.Exists(t => t.customVariableId == variable.customVariableId))
                            {
                                // Remove existing
                                string sqlString = "DELETE FROM [CustomVariable] where customVariableId=@customVariableId";
                                conn.Execute(sqlString, variable, transaction);
                            }
                        }
                    }

                    transaction.Commit();
                    DataCache.ClearCache(DataCache.CachedType.CustomVariableList);
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    Elleza.DX.Common.Logging.DXLogger.Exception(ex, ""); 
                }
            }
        }


        /// <summary>
        /// Returns status rows per equipment. When the equipment has group assignments, rows are
        /// restricted to statuses linked to those groups, taken one status type at a time.
        /// Otherwise all of its rows are returned. A null or empty pEquipmentIds means all
        /// equipment.
        /// </summary>
        public List<EquipmentStatusData> GetAllEquipmentStatuses(int[] pEquipmentIds = null)
        {

            List<EquipmentStatusData> ret = new List<EquipmentStatusData>();
            List<EquipmentStatusData> equipmentData = GetAllEquipmentStatuses2FromLists();
            List<EquipmentStatusGroupAssignment> eqStatusAssign = GetAllEquipmentStatusGroupAssignment();
            List<EquipmentStatusGroup_EquipmentStatus> equipmentStatusGroups = GetAllEquipmentStatusGroupsPerEquipmentStatuses();

            // Distinct is deferred and is bound to the list held at this point. Reassigning
            // equipmentData below therefore does not shrink this sequence, and every equipment id
            // is still visited. Ids outside pEquipmentIds produce nothing, because both the
            // assignments and the status rows for them have been filtered away.
            var uniqEquipmentIds = equipmentData.Select(t => t.equipmentId).Distinct();

            if (pEquipmentIds != null && pEquipmentIds.Any())
            {
                equipmentData = equipmentData.Where(x => pEquipmentIds.Contains(x.equipmentId)).ToList();
                eqStatusAssign = eqStatusAssign.Where(x => pEquipmentIds.Contains(x.equipmentId)).ToList();
            }

            foreach (int equipmentID in uniqEquipmentIds)
            {
                // An empty assignedEq sends the equipment to the else branch, which takes all of
                // its rows from equipmentData whatever their type or group.
                var assignedEq = eqStatusAssign.Where(x => x.equipmentId == equipmentID).ToList();

                List<EquipmentStatusData> result = new List<EquipmentStatusData>();

                // if equpment is equipped with statuses - equipmentStatusGroup obly those statuses that are linked to a group
                if (assignedEq != null && assignedEq.Count > 0)
                {
                    // These are the distinct status ids linked to any group assigned to this
                    // equipment. If assignments exist but no linked statuses are found, result
                    // stays empty and the equipment adds nothing to ret.
                    var uniqueEqStatusIds = equipmentStatusGroups.Where(x => assignedEq.Any(y => y.equipmentId == equipmentID && y.equipmentStatusGroupId == x.equipmentStatusGroupId)).Select(x => x.equipmentStatusid).ToList().Distinct();
                    //filter by groups 
                    if (uniqueEqStatusIds != null && uniqueEqStatusIds.Count() > 0)
                    {
                        List<EquipmentStatusData> resultTemp = new List<EquipmentStatusData>();
                        // The calls run in the order Cycle, Planned_Downtime, Unplanned_Downtime,
                        // UnknownDowntime. That order sets the order of each equipment's rows in
                        // the output.
                        resultTemp = getEquimentStatusAssignedByStatusType(equipmentID, equipmentData, uniqueEqStatusIds, EquipmentStatusTypes.Cycle);
                        if (resultTemp != null && resultTemp.Count > 0)
                        {
                            result.AddRange(resultTemp);
                        }
                        resultTemp = getEquimentStatusAssignedByStatusType(equipmentID, equipmentData, uniqueEqStatusIds, EquipmentStatusTypes.Planned_Downtime);
                        if (resultTemp != null && resultTemp.Count > 0)
                        {
                            result.AddRange(resultTemp);
                        }
                        resultTemp = getEquimentStatusAssignedByStatusType(equipmentID, equipmentData, uniqueEqStatusIds, EquipmentStatusTypes.Unplanned_Downtime);
                        if (resultTemp != null && resultTemp.Count > 0)
                        {
                            result.AddRange(resultTemp);
                        }
                        resultTemp = getEquimentStatusAssignedByStatusType(equipmentID, equipmentData, uniqueEqStatusIds, EquipmentStatusTypes.UnknownDowntime);
                        if (resultTemp != null && resultTemp.Count > 0)
                        {
                            result.AddRange(resultTemp);
                        }

                        if (pEquipmentIds != null && pEquipmentIds.Length > 0)
                        {
                            // filter by names
                            resultTemp = resultTemp.Where(x => pEquipmentIds.Contains(x.equipmentId)).ToList();
                        }
                    }


                }
                else
                {
                    // use default wheter each state has no groupe alocated independently
                    result = equipmentData.Where(x => x.equipmentId == equipmentID).ToList();
                }

                // Rows are appended per equipment, in the order in which each equipment id first
                // appears in the unfiltered status data.
                if (result != null)
                {
                    ret.AddRange(result);
                }
            }

            return ret;
        }

        /// <summary>
        /// Picks one equipment's rows of a single status type. The rows are filtered by the allowed
        /// status ids, with a fallback when none of them match. UnknownDowntime ignores groups
        /// altogether.
        /// </summary>
        private List<EquipmentStatusData> getEquimentStatusAssignedByStatusType(int equipmentID, List<EquipmentStatusData> input, IEnumerable<int> uniqueEqStatusIds, EquipmentStatusTypes equipmentStatusTypes)
        {
            List<EquipmentStatusData> result = new List<EquipmentStatusData>();

            // For the cycle and downtime types, group membership decides first, and the
            // parent-status test is used only as a fallback.
            if (equipmentStatusTypes != EquipmentStatusTypes.UnknownDowntime)
            {


                // filter by statuses
                result = input.Where(x => x.equipmentStatusTypeId == (int)equipmentStatusTypes && x.equipmentId == equipmentID && uniqueEqStatusIds.Contains(x.equipmentStatusId)).ToList();
                // get default statuses if none found
                if (result == null || result.Count == 0)
                {
                    // Fallback: with no group-allowed row of this type, every row of the type with
                    // a positive parent status id is returned. Example: Planned rows 10 (parent 3)
                    // and 11 (parent null) with allowed ids {20} give [10], because null fails the
                    // > 0 test.
                    result = input.Where(x => (x.equipmentStatusTypeId == (int)equipmentStatusTypes && x.equipmentId == equipmentID) && x.equipmentParentStatusId > 0).ToList();
                }
            }
            else
            { // nu grup association for abnormal
                // For UnknownDowntime, only rows with no parent status are kept, and
                // uniqueEqStatusIds is not consulted.
                result = input.Where(x => x.equipmentStatusTypeId == (int)equipmentStatusTypes && x.equipmentId == equipmentID && x.equipmentParentStatusId == null).ToList();
            }

            return result;
        }

        #region Equipment

        /// <summary>
        /// Full replace of CustomVariableCurrent: all rows are deleted, then each entry is
        /// inserted. An empty list leaves the table empty and returns true.
        /// </summary>
        public bool SyncCustomVariablesCurrent(List<CustomVariableCurrent> customVariablesCurrent)
        {
            using (var conn = GetOpenConnection())
            {
                var transaction = conn.BeginTransaction();
                try
                {
                    //delete all
                    string sqlString = "DELETE FROM [CustomVariableCurrent]; ";
                    conn.Execute(sqlString, null, transaction);

                    foreach (CustomVariableCurrent eq in customVariablesCurrent)
                    {
                        sqlString = "INSERT INTO [CustomVariableCurrent] ([customVariableId],[equipmentId],[timeStamp],[value],[indicator]) " +
                        "VALUES (@customVariableId, @equipmentId, @timeStamp,@value,@indicator)";
                        conn.Execute(sqlString, eq, transaction);
                    }
                    transaction.Commit();
                    DataCache.ClearCache(DataCache.CachedType.CurrentCustomVariableList);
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
        /// To sync equipments with server.
        /// </summary>
        /// <param name="equipments"></param>
        /// <returns></returns>
        public bool UpdateEquipments(List<Equipment> equipments)
        {
            // Updates existing Equipment rows in a single transaction.
            string sqlString = string.Empty;
            using (var conn = GetOpenConnection())
            {
                var transaction = conn.BeginTransaction();
                try
                {
                    // Each item issues a single UPDATE keyed on EquipmentID. An id with no stored
                    // row matches nothing and is not inserted, and columns outside the SET list
                    // keep their stored values.
                    foreach (Equipment equip in equipments)
                    {
                        sqlString = "UPDATE [Equipment] SET LicenseLevel = @licenseLevel, equipmentGroupId = @equipmentGroupId, equipmentName = @equipmentName, ";
                        sqlString = sqlString + "plantId = @plantId, activePartNumberID = @activePartNumberID, startup = @startup ";
                        sqlString = sqlString + "WHERE EquipmentID = @equipmentID ";
                        conn.Execute(sqlString, equip, transaction);
                    }
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    DXLogger.Exception(ex, "");
                    return false;
                }
                // Commit sits outside the try, so an exception thrown by Commit is not caught here
                // and reaches the caller.
                transaction.Commit();
            }
            return true;
        }

        /// <summary>
        /// Starts a new PPH period in the cache only; no SQL is issued here. For each listed
        /// equipment, the first cached PPHDowntimeSum with its id has its downtimeSum reset to 0
        /// and is written back through DataCache.UpdateItem. Items with no matching sum are
        /// skipped.
        /// </summary>
        public bool PPHTimePeriodStart(List<PPHDowntimeSum> equipmentList)
        {

            try
            {
                var pPHDowntimeSum = GetAllPPHDowntimeSums();
                var equipment = GetAllEquipment();

                foreach (var item in equipmentList)
                {
                    var pphDTSum = pPHDowntimeSum.Where(x => x.equipmentId == item.equipmentId).FirstOrDefault();
                    if (pphDTSum != null)
                    {
                        // A sum whose statusTime is null keeps null, yet still has its downtime
                        // reset below.
                        if (pphDTSum.statusTime.HasValue)
                        {
                            // If item.statusTime has no value, its ToString gives an empty string
                            // and DateTime.Parse throws. The catch then returns false, but sums
                            // already updated for earlier items stay in the cache.
                            pphDTSum.statusTime = DateTime.Parse(item.statusTime.ToString());
                        }

                        pphDTSum.downtimeSum = 0;
                        DataCache.UpdateItem<PPHDowntimeSum>(DataCache.CachedType.PPHDowntimeSum,pphDTSum);
                    }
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
        /// Reconciles the Equipment table with dxEqList, using the same two passes as
        /// SyncCustomVariables, and clears the cached equipment list after the commit.
        /// </summary>
        public bool SyncEquipments(List<Equipment> dxEqList)
        {
            using (var conn = GetOpenConnection())
            {
                var transaction = conn.BeginTransaction();
                try
                {
                    // Get current data from DB
                    List<Equipment> localDBList = conn.Query<Equipment>("Select * from [Equipment]").ToList();

                    // Update entries
                    foreach (Equipment equipment in dxEqList)
                    {
                        // A missing or changed equipment, as judged by Equals, is deleted by id
                        // and re-inserted with its full column set. Because localDBList is read
                        // once, the last of any duplicate incoming ids wins.
                        if (!localDBList.Exists(t => t.Equals(equipment)))
                        {
                            // Remove existing entity
                            string sqlString = "DELETE FROM [Equipment] where EquipmentID=@equipmentID";
                            // Passing a one-property anonymous object binds only @equipmentID for
                            // the delete.
                            var del = new { equipmentID = equipment.equipmentID };
                            conn.Execute(sqlString, del, transaction);

                            sqlString = "insert into Equipment (EquipmentID, LicenseLevel, equipmentGroupId, equipmentName, plantId, activePartNumberID, startup, deSettingTimeFrame, deSettingExcludeLessThan, ActiveProgramNumber, DxServiceHostName, DxServiceHostPort) "
                                                     + " values (@equipmentID, @licenseLevel, @equipmentGroupId, @equipmentName, @plantId, @activePartNumberID, @startup, @deSettingTimeFrame, @deSettingExcludeLessThan, @activeProgramNumber, @dxServiceHostName, @dxServiceHostPort)";
                            conn.Execute(sqlString, equipment, transaction);
                        }
                    }

                    // Remove items
                    if (localDBList.Count > 0)
                    {
                        // Local equipment whose id is missing from the incoming list is deleted.
                        foreach (Equipment equipment in localDBList)
                        {
                            // Stored equipment is removed when no incoming item has its
                            // equipmentID, whatever its other fields hold.
                            if (!dxEqList.Exists(t => t.equipmentID == equipment.equipmentID))
                            {
                                // Remove existing
                                string sqlString = "DELETE FROM [Equipment] where EquipmentID=@equipmentID";
                                var del = new { equipmentID = equipment.equipmentID };
                                conn.Execute(sqlString, del, transaction);
                            }
                        }
                    }

                    transaction.Commit();

                    // Runs only after the commit succeeds, so a failed sync leaves the cached list
                    // as it was.
                    DataCache.ClearCache(DataCache.CachedType.EquipmentList);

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

        #endregion Equipment 
        /// <summary>
        /// Does not touch the database. It clears the cached app-section list, then fills it with
        /// the given list, and returns true unless one of the cache calls throws.
        /// </summary>
        public bool SyncAppSections(List<Core.DataContracts.Generic.AppSectionUserData> p_lstAppSectionUserData)
        {
            DataCache.ClearCache(DataCache.CachedType.AppSectionUserDataList);
            DataCache.UpdateList<Core.DataContracts.Generic.AppSectionUserData>(DataCache.CachedType.AppSectionUserDataList, p_lstAppSectionUserData);

            return true;
        }

        #region Equipment Group
        /// <summary>
        /// Reconciles EquipmentGroup with dxEqList: rows not Equal to a stored row are deleted and
        /// re-inserted, then stored groups whose id is absent are deleted, all in one transaction.
        /// Returns false after a rollback.
        /// </summary>
        public bool SyncEquipmentGroups(List<EquipmentGroup> dxEqList)
        {
            using (var conn = GetOpenConnection())
            {
                var transaction = conn.BeginTransaction();
                try
                {
                    // Get current data from DB
                    List<EquipmentGroup> localDBList = conn.Query<EquipmentGroup>("Select * from [EquipmentGroup]").ToList();

                    // Update entries
                    foreach (EquipmentGroup equipment in dxEqList)
                    {
                        if (!localDBList.Exists(t => t.Equals(equipment)))
                        {
                            // Remove existing entity
                            string sqlString = "DELETE FROM [EquipmentGroup] where equipmentGroupId=@equipmentGroupId";
                            var del = new { equipmentGroupId = equipment.equipmentGroupId };
                            conn.Execute(sqlString, del, transaction);

                            // The whole EquipmentGroup entity is passed as parameters, so its
                            // properties fill the five named columns, parentGroupId included.
                            sqlString = "insert into EquipmentGroup (equipmentGroupId, plantId, equipmentGroupName, ordinal, parentGroupId) values (@equipmentGroupId, @plantId,@equipmentGroupName, @ordinal, @parentGroupId)";
                            conn.Execute(sqlString, equipment, transaction);
                        }
                    }

                    // Remove items
                    if (localDBList.Count > 0)
                    {
                        // Local groups missing from the incoming list are deleted.
                        foreach (EquipmentGroup equipment in localDBList)
                        {
                            if (!dxEqList.Exists(t => t.equipmentGroupId == equipment.equipmentGroupId))
                            {
                                // Remove existing
                                string sqlString = "DELETE FROM [EquipmentGroup] where equipmentGroupId=@equipmentGroupId";
                                var del = new { equipmentGroupId = equipment.equipmentGroupId };
                                conn.Execute(sqlString, del, transaction);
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

        #endregion Equipment Group
    }
}
