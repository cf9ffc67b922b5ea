/*
 * Works out which shift and shift break apply to one piece of equipment at a given moment, and
 * turns the break's equipment status into the strings callers show. It also reads part count
 * tables, syncs equipment process rows, and tracks each machine's active program number. Shift
 * lookup feeds break lookup: GetEquipmentActiveShiftIDs matches shift hours from ShiftHelper
 * against yesterday and today, and GetEquipmentActiveShiftBreakStatusID uses the resulting shift
 * id to pick a break. The program number methods update the cached equipment first and only then
 * queue a ProgramNumberStatusEvent for upload. Errors are logged through DXLogger and surface as
 * null, false or "NA".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Dapper;
using Devart.Data.SQLite;
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using PartCountData = Elleza.IXRORIO.Service.DXDB.Entities.PartCountData;
using PartCountGroupAssignment = Elleza.IXRORIO.Service.DXDB.Entities.PartCountGroupAssignment;
using PartCountGroup_PartCount = Elleza.IXRORIO.Service.DXDB.Entities.PartCountGroup_PartCount;
using ShiftHour = Elleza.IXRORIO.Service.DXDB.Entities.ShiftHour;
using CurrentEquipmentPart = Elleza.IXRORIO.Service.DXDB.Entities.CurrentEquipmentPart;
using EquipmentProcess = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentProcess;
using EquipmentStatus = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentStatus;
using ShiftBreak = Elleza.IXRORIO.Service.DXDB.Entities.ShiftBreak;

namespace Elleza.IXRORIO.Service.DXDB
{
    public partial class EquipmentDB
    {
        /// <summary>
        /// Builds a placeholder ShiftHour with ids 0 spanning from the given start to now; if that
        /// span exceeds 24 hours the start is pulled to midnight of now's date, e.g. start two days
        /// ago at 08:00 with now at 10:00 gives 50 hours, so the start becomes today 00:00 and
        /// isLocalTimeZone is set.
        /// </summary>
        public ShiftHour GetNoActiveShiftHour(DateTime dtNoCurrentShiftStartTime, DateTime p_dtNowDateTime)
        {
            var oShiftHour = new ShiftHour();
            var shiftLength = p_dtNowDateTime - dtNoCurrentShiftStartTime;
            if (shiftLength.TotalHours > 24)
            {
                // Midnight is rebuilt by formatting the short date and parsing it back, so both
                // calls must use the same culture.
                dtNoCurrentShiftStartTime = DateTime.Parse(p_dtNowDateTime.ToShortDateString() + " 00:00:00");
                oShiftHour.isLocalTimeZone = true;
            }

            oShiftHour.shiftHourId = 0;
            oShiftHour.shiftId = 0;
            // Takes the DayOfWeek integer directly, unlike the lookups below, which map the day
            // name through WeekDays.
            oShiftHour.weekDay_rsId = (int)p_dtNowDateTime.DayOfWeek;
            oShiftHour.startTime = dtNoCurrentShiftStartTime;
            oShiftHour.stopTime = p_dtNowDateTime;

            return oShiftHour;
        }
        
        /// <summary>
        /// Public entry to the private shift lookup so a specific moment can be passed in.
        /// </summary>
        public List<long> GetEquipmentActiveShiftIDsTest(int p_nEqupmentId, DateTime? p_dt)
        {
            return GetEquipmentActiveShiftIDs(p_nEqupmentId, p_dt);
        }

        /// <summary>
        /// Returns null when no shifts exist or an exception is logged, an empty list when no
        /// single shift can be chosen, and otherwise a list holding exactly one shift id.
        /// </summary>
        private List<long> GetEquipmentActiveShiftIDs(int equipmentID, DateTime? p_dt = null)
        {
            try
            {
                var ret = new List<long>();
                List<ShiftHour> shiftHours = null;
                // An empty or missing shift table yields null, which callers treat differently
                // from the empty "no active shift" list.
                var allShfits = m_oShiftDB.GetAllShifts();
                if (allShfits != null && allShfits.Count > 0)
                {
                    shiftHours = ShiftHelper.GetShiftHoursForEquipmentIdFromLists(equipmentID, m_oShiftDB.GetAllShiftHours(), allShfits, m_oShiftDB.GetAllShiftGroups(), GetAllPlants(), GetAllEquipment());

                    int dayOfWeek;
                    var date = p_dt.HasValue ? p_dt.Value : DateTime.Now;
                    // The scan starts at the previous midnight so overnight shifts are found: at
                    // Tue 03:00 a Monday 22:00–06:00 hour row rebased to Monday spans Mon 22:00 to
                    // Tue 06:00 and matches.
                    var tempDate = DateTime.Parse(date.ToShortDateString() + " 00:00:00");
                    tempDate = tempDate.AddDays(-1);
                    // Runs exactly twice, for yesterday and for today, because the loop stops once
                    // tempDate passes date's day.
                    do
                    {
                        // Converts by day name into WeekDays numbering, so weekDay_rsId on shift
                        // hours must hold WeekDays values.
                        dayOfWeek = (int)Enum.Parse(typeof(WeekDays), tempDate.DayOfWeek.ToString());
                        var oList = shiftHours.Where(x => x.weekDay_rsId == dayOfWeek).ToList();
                        if (oList != null && oList.Count > 0)
                        {
                            foreach(var sh in oList)
                            {
                                if (IsTimeOfDayBetween(tempDate, date, sh.startTime, sh.stopTime))
                                {
                                    // Each matching hour row adds its shiftId, so two matching
                                    // rows of one shift give two entries and count toward
                                    // ret.Count.
                                    ret.Add(sh.shiftId);
                                }
                            }
                        }
                        tempDate = tempDate.AddDays(1);
                    } while (tempDate.Date <= date.Date);
                   
                    if (ret.Count > 0)
                    {
                        List<long> shiftGrpShifts = null;
                        // Shift ids reachable from the equipment's shift group assignments, used
                        // to settle which time-matched shift applies.
                        shiftGrpShifts = ShiftHelper.GetShiftIdsForEquipmentFromLists(equipmentID, GetAllEquipmentShiftGroups(), m_oShiftDB.GetAllShiftGroups(), m_oShiftDB.GetAllShifts(), GetAllEquipment());
                        
                        // Without group-assigned shifts a time match is accepted only when it is
                        // the sole match; several matches give an empty list.
                        if (shiftGrpShifts.Count == 0)
                        {
                            if (ret.Count == 1)
                            {
                                return ret;
                            }
                            return new List<long>();
                        }

                        // Keeps only time-matched shifts that are also group-assigned; exactly one
                        // survivor is required, otherwise the result is empty.
                        var shiftHourList = shiftGrpShifts.Where(ret.Contains).ToList();
                        if (shiftHourList.Count == 1)
                        {
                            return shiftHourList;
                        }

                        return new List<long>();
                    }

                    return new List<long>();
                }

                return null;
            }
            catch (Exception x)
            {
                DXLogger.Exception(x);
            }

            return null;
        }

        /// <summary>
        /// Public entry to the private break lookup so a specific moment can be passed in.
        /// </summary>
        public long? GetEquipmentActiveShiftBreakStatusIDTest(int p_nEqupmentId, DateTime? p_dt)
        {
            return GetEquipmentActiveShiftBreakStatusID(p_nEqupmentId, p_dt);
        }

        /// <summary>
        /// Returns the active break's equipmentStatusId, 0 when shifts and breaks are configured
        /// but none is active now, and null when the shift lookup failed or returned null, when an
        /// active shift has no breaks, when no shift is active and no breaks exist, or after a
        /// logged exception.
        /// </summary>
        private long? GetEquipmentActiveShiftBreakStatusID(int equipmentID, DateTime? p_dt = null)
        {
            try
            {
                var currentActiveShiftIds = GetEquipmentActiveShiftIDs(equipmentID, p_dt);

                if (currentActiveShiftIds != null)
                {
                    if (currentActiveShiftIds.Count > 0)
                    {

                        DateTime date = p_dt.HasValue ? p_dt.Value : DateTime.Now;

                        List<ShiftBreak> allActiveShiftBreaks = null;

                        allActiveShiftBreaks = ShiftHelper.GetShiftBreaksForEquipmentAndActiveShiftsFromLists(equipmentID, currentActiveShiftIds, m_oShiftDB.GetAllShiftBreakShiftHours(), m_oShiftDB.GetAllShiftHours(), m_oShiftDB.GetAllShiftBreaks(), m_oShiftDB.GetAllShifts(), m_oShiftDB.GetAllShiftGroups(), GetAllPlants(), GetAllEquipment());

                        if (allActiveShiftBreaks != null && allActiveShiftBreaks.Count > 0)
                        {
                            int dayOfWeek;

                            // Narrows the candidate breaks through
                            // ShiftHelper.ShiftBreaksOverlapShifts for this moment before the day
                            // scan.
                            allActiveShiftBreaks = ShiftHelper.ShiftBreaksOverlapShifts(allActiveShiftBreaks, date);

                            // Same yesterday-then-today scan as the shift lookup, so breaks
                            // crossing midnight are matched.
                            var tempDate = DateTime.Parse(date.ToShortDateString() + " 00:00:00");
                            tempDate = tempDate.AddDays(-1);
                            do
                            {
                                dayOfWeek = (int)Enum.Parse(typeof(WeekDays), tempDate.DayOfWeek.ToString());
                                var oList = allActiveShiftBreaks.Where(x => x.weekDay_rsId == dayOfWeek).ToList();
                                if (oList != null && oList.Count > 0)
                                {
                                    foreach (var t in oList)
                                    {
                                        if (IsTimeOfDayBetween(tempDate, date, t.startTime, t.stopTime))
                                        {
                                            // The first matching break in list order wins; later
                                            // overlapping breaks are never considered.
                                            return t.equipmentStatusId;
                                        }
                                    }
                                }
                                tempDate = tempDate.AddDays(1);
                            } while (tempDate.Date <= date.Date);

                            return 0; //no Break active - good
                        }
                    }
                    else
                    {
                        // No active shift: report 0 only when any breaks are configured at all,
                        // otherwise null so callers show "NA".
                        var allShiftBreaks = m_oShiftDB.GetAllShiftBreaks();
                        if (allShiftBreaks == null || allShiftBreaks.Count == 0)
                        {
                            return null;
                        }

                        return 0;
                    }
                }

                return null;
            }
            catch (Exception x)
            {
                DXLogger.Exception(x);
            }

            return null;
        }
        
        /// <summary>
        /// Uses the current time; "NA" for a null lookup, otherwise bool.ToString gives "True" when
        /// a break with a positive status id is active and "False" for 0.
        /// </summary>
        public string IsEquipmentInShiftBreak(int equipmentID)
        {
            var isEqInBreak = GetEquipmentActiveShiftBreakStatusID(equipmentID);
            if (isEqInBreak == null)
            {
                return "NA";
            }
            return (isEqInBreak > 0).ToString();
        }

        /// <summary>
        /// Returns the status identifier of the active break, or "NA" when statuses are missing, no
        /// break is active, or the lookup returned null.
        /// </summary>
        public string GetEquipmentShiftBreakDTIdentifier(int equipmentID)
        {
            try
            {
                var equipmentStatusId = GetEquipmentActiveShiftBreakStatusID(equipmentID);
                var allStatus = GetAllStatuses();
                if (allStatus == null || allStatus.Count < 1 || equipmentStatusId == null || equipmentStatusId == 0)
                {
                    return "NA";
                }
                // If no status has the id, selected is null and reading its property throws, which
                // the catch turns into a logged "NA"; duplicate ids make SingleOrDefault throw
                // with the same outcome.
                EquipmentStatus selected = allStatus.
                    Where(es => es.equipmentStatusID == equipmentStatusId).SingleOrDefault();
                return String.IsNullOrEmpty(selected.equipmentStatusIdentifier) ? "NA" : selected.equipmentStatusIdentifier;
            }
            catch(Exception x)
            {
                DXLogger.Exception(x);
            }
            return "NA";
        }

        /// <summary>
        /// Same path as the identifier lookup, but returns the status description.
        /// </summary>
        public string GetEquipmentShiftBreakDTName(int equipmentID)
        {
            try
            {
                var equipmentStatusId = GetEquipmentActiveShiftBreakStatusID(equipmentID);
                var allStatus = GetAllStatuses();
                if (allStatus == null || allStatus.Count < 1 || equipmentStatusId == null || equipmentStatusId == 0)
                {
                    return "NA";
                }

                EquipmentStatus selected = allStatus.
                    Where(es => es.equipmentStatusID == equipmentStatusId).SingleOrDefault();
                return String.IsNullOrEmpty(selected.equipmentStatusDescription) ? "NA" : selected.equipmentStatusDescription;
            }
            catch(Exception x)
            {
                DXLogger.Exception(x);
            }
            return "NA";
        }
        
        /// <summary>
        /// Compares only the time of day of start and end, rebased onto currentDate, with inclusive
        /// bounds; a missing bound gives false, and the offset of the DateTimeOffset is ignored
        /// because .DateTime is used.
        /// </summary>
        public static bool IsTimeOfDayBetween(DateTime currentDate, DateTime time, DateTimeOffset? startDateTime, DateTimeOffset? endDateTime)
        {
            var ret = false;

            if (!startDateTime.HasValue || !endDateTime.HasValue)
            {
                return ret;
            }

            // ToShortTimeString drops seconds, so a stored 06:00:59 end behaves as 06:00.
            DateTime sd = DateTime.Parse(currentDate.ToShortDateString() + " " + startDateTime.Value.DateTime.ToShortTimeString());
            DateTime ed = DateTime.Parse(currentDate.ToShortDateString() + " " + endDateTime.Value.DateTime.ToShortTimeString());
            // An end at or before the start means the window crosses midnight, e.g. 22:00–06:00 on
            // Monday becomes Mon 22:00 to Tue 06:00; equal times give a full 24-hour window.
            if (ed <= sd)
            {
                ed = ed.AddDays(1);
            }

            ret = (time >= sd && time <= ed);
            return ret;
        }

        /// <summary>
        /// The unfiltered join pairs every equipment row with every PartCount row, so 3 equipment
        /// and 4 part counts return 12 rows, each tagged with EquipmentId.
        /// </summary>
        public List<PartCountData> GetAllEquipmentPartCounts()
        {
            using(var connection = GetOpenConnection())
            {
                return connection.Query<PartCountData>(
                        @"SELECT
                            [Equipment].EquipmentID as EquipmentId,
                            [PartCount].*
                        FROM
                            [Equipment], 
                            [PartCount]").ToList();
            }
        }

        /// <summary>
        /// Reads straight from the database on each call, with no caching.
        /// </summary>
        public List<PartCountGroupAssignment> GetAllPartCountGroupAssignment()
        {
            using(var connection = GetOpenConnection())
            {
                return connection.Query<PartCountGroupAssignment>(
            @"SELECT * FROM [PartCountGroupAssignment]").ToList();
            }
        }

        public List<PartCountGroup_PartCount> GetAllPartCountGroupsPerPartCounts()
        {
            using(var connection = GetOpenConnection())
            {
                return connection.Query<PartCountGroup_PartCount>(
            @"SELECT * FROM [PartCountGroup_PartCount]").ToList();
            }
        }

        /// <summary>
        /// In one transaction, writes each incoming process that differs from every stored row,
        /// then deletes stored rows whose id is absent from the input; any exception rolls
        /// everything back and returns false, and an empty input deletes all rows.
        /// </summary>
        public bool SyncEquipmentProcesss(List<EquipmentProcess> dxEquipmentProcesssList)
        {
            using (var connection = GetOpenConnection())
            {
                var transaction = connection.BeginTransaction();
                try
                {
                    var equips = connection.Query<EquipmentProcess>("Select * from [EquipmentProcess]").ToList();
                    foreach (var equipmentProcess in dxEquipmentProcesssList)
                    {
                        // Rows that equal a stored row under EquipmentProcess.Equals are skipped,
                        // so unchanged data causes no writes.
                        if (!equips.Exists(t => t.Equals(equipmentProcess)))
                        {
                            string deleteSQL = @"DELETE FROM [EquipmentProcess] where equipmentProcessId=@equipmentProcessId";
                            string sql = @"insert into EquipmentProcess (equipmentProcessId, equipmentId, processName ) values (@equipmentProcessId, @equipmentId, @processName)";
                            // Deleting by id before inserting turns the insert into a replace of
                            // any existing row with that id.
                            connection.Execute(deleteSQL, new { equipmentProcess.equipmentProcessId }, transaction);
                            connection.Execute(sql, equipmentProcess, transaction);
                        }
                    }

                    //delete any equipment not found in current list
                    if (equips.Count > 0)
                    {
                        foreach (var equipmentProcess in equips)
                        {
                            // Checks the snapshot read before the inserts, so rows just written
                            // are not revisited.
                            if (!dxEquipmentProcesssList.Exists(t => t.equipmentProcessId == equipmentProcess.equipmentProcessId))
                            {
                                string sql = @"DELETE FROM [EquipmentProcess] where equipmentProcessId=@equipmentProcessId";
                                connection.Execute(sql, new { equipmentProcess.equipmentProcessId }, transaction);
                            }
                        }
                    }

                    transaction.Commit();
                    return true;
                }
                catch (Exception x)
                {
                    transaction.Rollback();
                    DXLogger.Exception(x);
                }
            }
            return false;
        }

        /// <summary>
        /// Matches the name case-insensitively through SQLite NOCASE; more than one match makes
        /// SingleOrDefault throw, and nothing here catches it.
        /// </summary>
        public EquipmentProcess GetEquipmentProcessByProcessName(string p_sProcessName)
        {
            using(var connection = GetOpenConnection())
            {
                string sql = @"SELECT * FROM [EquipmentProcess] WHERE processName = @processName COLLATE NOCASE";
           
                return connection.Query<EquipmentProcess>(sql, new
                {
                    processName = p_sProcessName,
                }).SingleOrDefault();
            }
        }
        
        /// <summary>
        /// Picks the first row for the equipment with currentlyActive equal to 1, or null, from the
        /// cached list.
        /// </summary>
        public CurrentEquipmentPart GetCurrentEquipmentPart(int equipmentId)
        {
            return GetAllCurrentEquipmentPart().Where(x => x.equipmentID == equipmentId && x.currentlyActive == 1).FirstOrDefault();
        }

        /// <summary>
        /// Cache first; on a miss the whole table is loaded and stored in DataCache, so later calls
        /// skip the database until the cache entry changes.
        /// </summary>
        public List<CurrentEquipmentPart> GetAllCurrentEquipmentPart()
        {
            var tmpList = DataCache.GetList<CurrentEquipmentPart>(DataCache.CachedType.CurrentEquipmentPartList);
            if(tmpList != null)
            {
                return tmpList;
            }

            using (var connection = GetOpenConnection())
            {
                var eqpList = connection.Query<CurrentEquipmentPart>("Select * from CurrentEquipmentPart").ToList();
                DataCache.UpdateList(DataCache.CachedType.CurrentEquipmentPartList, eqpList);
                return eqpList;
            }

        }

        /// <summary>
        /// Queues an event only when the cached equipment was updated; missing part or work order
        /// become empty strings.
        /// </summary>
        public bool SetSendCurrentProgramNumber(int p_equipmentId, string p_programNumber, int p_statusAction)
        {
            
            try
            {
                if (UpdateEquipmentProgramNumber(p_equipmentId, p_programNumber, p_statusAction))
                {
                    var eqPart = GetCurrentEquipmentPart(p_equipmentId);
                    var workOrder = this.m_workOrderDB.GetActiveWorkOrderByEquipmentId(p_equipmentId);
                    // A null user here throws and the method returns false, but the cached program
                    // number has already been changed.
                    var userId = this.m_userDB.GetActiveUserByEquipmentId(p_equipmentId, true).userId;
                    
                    var evt = new ProgramNumberStatusEvent
                    {
                        EquipmentId = p_equipmentId,
                        PartNumber = eqPart?.partNumber ?? "",
                        WorkOrderNumber = workOrder?.workOrderNumber ?? "",
                        ProgramNumber = p_programNumber,
                        StatusAction = (byte)p_statusAction,
                        timeStamp = DateTime.Now,
                        UserId = userId
                    };
                    // The event carries the local current time and is handed to the upload queue.
                    UploadQueueHelper.InsertRequest(evt);
                    return true;
                }
            }
            catch (Exception x)
            {
                DXLogger.Exception(x);
            }
            return false;
        }

        /// <summary>
        /// Same as the current-time version, but stamps the event with the supplied time and drops
        /// context that started after it.
        /// </summary>
        public bool SetSendProgramNumberHistorical(int p_equipmentId, string p_programNumber, string p_eventTime, int p_statusAction)
        {

            try
            {
                DateTimeOffset tmpDate;
                if (!DateTimeOffset.TryParse(p_eventTime, out tmpDate))
                {
                    // An unparsable time falls back to now, converted with the local offset.
                    tmpDate = DateTime.Now;
                }
                if (UpdateEquipmentProgramNumber(p_equipmentId, p_programNumber, p_statusAction))
                {
                    var eqPart = GetCurrentEquipmentPart(p_equipmentId);
                    // A part started after the event is not attributed to it, e.g. event at 09:00
                    // and part timestamp 10:00 leaves PartNumber empty.
                    if (eqPart != null && tmpDate < eqPart.timeStamp)
                    {
                        eqPart = null;
                    }

                    var workOrder = this.m_workOrderDB.GetActiveWorkOrderByEquipmentId(p_equipmentId);
                    // Likewise, a work order started after the event time is left out.
                    if (workOrder != null && tmpDate < workOrder.startTime)
                    {
                        workOrder = null;
                    }

                    var userId = this.m_userDB.GetActiveUserByEquipmentId(p_equipmentId, true).userId;
                    
                    var evt = new ProgramNumberStatusEvent
                    {
                        EquipmentId = p_equipmentId,
                        PartNumber = eqPart?.partNumber ?? "",
                        WorkOrderNumber = workOrder?.workOrderNumber ?? "",
                        ProgramNumber = p_programNumber,
                        StatusAction = (byte)p_statusAction,
                        timeStamp = tmpDate,
                        UserId = userId
                    };
                    UploadQueueHelper.InsertRequest(evt);
                    return true;
                }
            }
            catch (Exception x)
            {
                DXLogger.Exception(x);
            }
            return false;
        }

        /// <summary>
        /// Changes only the cached equipment record, not the database; returns false when the id is
        /// not in the equipment list.
        /// </summary>
        public bool UpdateEquipmentProgramNumber(int p_equipmentId, string p_programNumber, int p_statusAction)
        {
            bool success = false;
            {
                var currentEquipment = GetAllEquipment().FirstOrDefault(x => x.equipmentID == p_equipmentId);
                if (currentEquipment != null)
                {
                    // A status action of 1 sets the program number; any other value clears it to
                    // an empty string.
                    currentEquipment.activeProgramNumber = p_statusAction == 1 ? p_programNumber : "";
                    DataCache.UpdateItem(DataCache.CachedType.EquipmentList, currentEquipment);
                    success = true;
                }
            }
            return success;
        }

        public List<EquipmentCurrentStatusData> GetCurrentEquipmentStatuses()
        {
            // Reads statuses through a newly created EquipmentDB instead of this instance, then
            // shapes them with ProcessListForDE.
            var equipmentDB = new EquipmentDB();
            var statuses = equipmentDB.GetAllEquipmentsGeneralStatuses(null);
            return ProcessListForDE(statuses);
        }

        /// <summary>
        /// Same shaping as GetCurrentEquipmentStatuses, but reads statuses through this instance.
        /// </summary>
        public List<EquipmentCurrentStatusData> ProcessListForDE()
        {
            var statuses = GetAllEquipmentsGeneralStatuses(null);
            return ProcessListForDE(statuses);
        }
    }
}
