/*
 * Static helpers that check part numbers against configured formats and turn raw part-count events
 * into per-equipment totals. ProcessCurrentEquipmentPartCounter keeps only events inside each
 * equipment's part start window, which is looked up through EquipmentDB. It then copies and sorts
 * those events and groups them by equipment, part number and counter, summing their quantities.
 * ProcessSetPartCountTypeIntoCurrentPartCount writes counter types onto events. The two
 * ProcessCurrentPartNumberData methods need those types to total good and scrap counts into
 * current part-number records. The class holds no state, but several methods change the lists or
 * objects passed to them.
 */
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXDB.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXDB.Helpers
{
    public class PartNumberHelper
    {
        /// <summary>
        /// Returns true when no formats are configured, so a null or empty list accepts any part
        /// number. Otherwise only a format with autoAdd equal to 1 can make the result true. A
        /// format that matches but has autoAdd 0 is skipped and the loop goes on. The scratch list
        /// is cleared and refilled so ValidatePartNoFormat sees one format at a time.
        /// </summary>
        public static bool IsPartNumberFormatValid(List<ItemFormat> p_partNumberFormats, string p_partNumber)
        {
            if (p_partNumberFormats == null || p_partNumberFormats.Count == 0) return true;

            bool isValid = false;
            List<string> lstformat = new List<string>();
            foreach (ItemFormat format in p_partNumberFormats)
            {
                lstformat.Clear();
                lstformat.Add(format.itemFormat);
                if (lstformat.ValidatePartNoFormat(p_partNumber) && format.autoAdd == 1) //--- only formats with autoAdd=1 count
                {
                    isValid = true;
                    break;
                }
            }
            return isValid;
        }

        /// <summary>
        /// Keeps events whose lastTimeStamp falls in the inclusive range from the equipment's part
        /// start date to now. The part start date comes from one database call per distinct
        /// equipment. Example: with a start of 08:00 and a now of 10:00, an event at 07:59 is
        /// dropped and events at 08:00 and 10:00 are kept. The output is grouped by equipment in
        /// the order each equipment first appears, and an empty input gives an empty list.
        /// </summary>
        public static List<CurrentEquipmentPartCount> ProcessCurrentEquipmentPartCountEvent(List<CurrentEquipmentPartCount> lstEqPartCountEvent)
        {
            List<int> lstEquipmentId = lstEqPartCountEvent.Select(x => x.equipmentId).Distinct().ToList();
            EquipmentDB dbEquipmentServ = new EquipmentDB();
            string timestamp = string.Empty;

            List<CurrentEquipmentPartCount> lstCurrentEquipmentPartCountMain = new List<CurrentEquipmentPartCount>();
            // Now is read once before the loop, so every equipment is checked against the same
            // upper bound.
            DateTime dxServiceNow = DateTime.Now;
            foreach (int equipmentId in lstEquipmentId)
            {
                DateTime dtDateTimeStart = dbEquipmentServ.GetPartStartUseDateLocal(equipmentId);
                List<CurrentEquipmentPartCount> lstTemp = lstEqPartCountEvent.Where(x => x.equipmentId == equipmentId &&
                                                                                    (x.lastTimeStamp >= dtDateTimeStart && x.lastTimeStamp <= dxServiceNow))
                                                                                .ToList();

                if (lstTemp != null && lstTemp.Count > 0)
                    lstCurrentEquipmentPartCountMain.AddRange(lstTemp);
            }

            lstEqPartCountEvent = lstCurrentEquipmentPartCountMain;
            return lstEqPartCountEvent;
        }

        /// <summary>
        /// A null input throws at the Count check, and an empty input returns an empty list without
        /// touching the database.
        /// </summary>
        public static List<CurrentEquipmentPartCount> ProcessCurrentEquipmentPartCounter(List<CurrentEquipmentPartCount> lstEqPartCountEvent)
        {
            List<CurrentEquipmentPartCount> lstCurrentEquipmentPartCount = new List<CurrentEquipmentPartCount>();

            if (lstEqPartCountEvent.Count > 0)
            {
                //--------- isolate most recent part count event for each equipment
                var lstMostRecentEQECurrentPartCountEvent = processMostRecentPartCountEvent(ProcessCurrentEquipmentPartCountEvent(lstEqPartCountEvent));

                // Each equipment, part number and counter combination becomes one row. Example:
                // quantities 3 at 09:00 and 4 at 09:30 for the same key give quantity 7 with
                // lastTimeStamp 09:30. Shift and notes are looked up in the unfiltered input list,
                // so they come from the latest matching event even if that event fell outside the
                // part start window.
                lstCurrentEquipmentPartCount = lstMostRecentEQECurrentPartCountEvent.GroupBy(x => new { x.equipmentId, x.partNumber, x.partCountId })
                                                        .Select(grp => new CurrentEquipmentPartCount()
                                                        {
                                                            equipmentId = grp.Key.equipmentId,
                                                            partNumber = grp.Key.partNumber,
                                                            partCountId = grp.Key.partCountId,
                                                            quantity = grp.Sum(t => t.quantity), // ensures the quantity is being added per part count history
                                                            shiftId = getMostRecentShiftIdOnEvent(lstEqPartCountEvent, grp.Key.equipmentId, grp.Key.partNumber, grp.Key.partCountId),
                                                            notes = getMostRecentNotesOnEvent(lstEqPartCountEvent, grp.Key.equipmentId, grp.Key.partNumber, grp.Key.partCountId),
                                                            lastTimeStamp = grp.Select(t => t.lastTimeStamp).Max() // ensures the timestamp is being selected per part count history
                                                        })
                                                        .ToList();
                if (lstCurrentEquipmentPartCount == null) lstCurrentEquipmentPartCount = new List<CurrentEquipmentPartCount>();
            }

            return lstCurrentEquipmentPartCount;
        }

        /// <summary>
        /// Copies every incoming row via Clone, so later steps do not work on the caller's objects.
        /// It returns the copies sorted by equipment, then part number, then counter id. A null or
        /// empty input returns an empty list.
        /// </summary>
        private static List<CurrentEquipmentPartCount> processMostRecentPartCountEvent(List<CurrentEquipmentPartCount> lstEqCurrentPartCountEvent)
        {
            List<CurrentEquipmentPartCount> lstEqCurrentPartCountEventModified = new List<CurrentEquipmentPartCount>();

            if (lstEqCurrentPartCountEvent == null || lstEqCurrentPartCountEvent.Count == 0) return lstEqCurrentPartCountEventModified;

            foreach (var equipmentId in lstEqCurrentPartCountEvent.Select(x => x.equipmentId).Distinct().ToList())
            {
                // The descending timestamp order only sets the order in which copies are added;
                // the final sort below replaces it.
                var lstEqTemp = lstEqCurrentPartCountEvent.Where(x => x.equipmentId == equipmentId).OrderByDescending(x => x.lastTimeStamp).ToList();

                if (lstEqTemp != null && lstEqTemp.Count > 0)
                {
                    int i = 0;
                    foreach (var p in lstEqTemp)
                    {
                        if (i > 0)
                        {
                            CurrentEquipmentPartCount localEqPartCountLogIdData = p.Clone() as CurrentEquipmentPartCount;
                            lstEqCurrentPartCountEventModified.Add(localEqPartCountLogIdData);
                        }
                        else
                        {
                            CurrentEquipmentPartCount localCopyLatestRow = p.Clone() as CurrentEquipmentPartCount;
                            lstEqCurrentPartCountEventModified.Add(localCopyLatestRow);
                        }
                        i = p.equipmentId;
                        int p2 = p.shiftId;
                    }
                }
            }

            if (lstEqCurrentPartCountEventModified.Count > 0)
                lstEqCurrentPartCountEventModified = lstEqCurrentPartCountEventModified.OrderBy(x => x.equipmentId).ThenBy(x => x.partNumber).ThenBy(x => x.partCountId).ToList();

            return lstEqCurrentPartCountEventModified;
        }

        /// <summary>
        /// Scans the whole list for each group. Among events with equal timestamps, the stable
        /// OrderByDescending keeps the first in list order. It returns 0 when no event matches the
        /// key.
        /// </summary>
        private static int getMostRecentShiftIdOnEvent(List<CurrentEquipmentPartCount> lstEqPartCountEvent, int equipmentId, string partNumber, int partCountId)
        {
            int shiftId = 0;

            CurrentEquipmentPartCount eqPartCount = lstEqPartCountEvent.Where(x => x.equipmentId == equipmentId && x.partNumber == partNumber && x.partCountId == partCountId)
                .OrderByDescending(x => x.lastTimeStamp)
                .FirstOrDefault();

            if (eqPartCount != null)
                shiftId = eqPartCount.shiftId;

            return shiftId;
        }

        /// <summary>
        /// Works like getMostRecentShiftIdOnEvent. It returns an empty string when no event
        /// matches, but returns whatever notes value the latest match holds, including null.
        /// </summary>
        private static string getMostRecentNotesOnEvent(List<CurrentEquipmentPartCount> lstEqPartCountEvent, int equipmentId, string partNumber, int partCountId)
        {
            string notes = string.Empty;

            CurrentEquipmentPartCount eqPartCount = lstEqPartCountEvent.Where(x => x.equipmentId == equipmentId && x.partNumber == partNumber && x.partCountId == partCountId)
                .OrderByDescending(x => x.lastTimeStamp)
                .FirstOrDefault();

            if (eqPartCount != null)
                notes = eqPartCount.notes;

            return notes;
        }

        /// <summary>
        /// Return the activeShiftId of equipment.
        /// </summary>
        /// <param name="p_equipmentId"></param>
        /// <returns></returns>
        public static int GetEquipmentActiveShiftId(int p_equipmentId)
        {
            EquipmentDB dbServEquipment = new EquipmentDB();
            int equipmentActiveShiftId = 0;
            // When the database gives no value, the method returns 0, so callers cannot tell "no
            // active shift" from a shift whose id is 0.
            long? _get_equipment_active_shiftid = dbServEquipment.GetEquipmentActiveShiftID(p_equipmentId);
            if (_get_equipment_active_shiftid.HasValue)
                equipmentActiveShiftId = (int)_get_equipment_active_shiftid.Value;

            return equipmentActiveShiftId;
        }

        /// <summary>
        /// Maps the entity shift hour onto the tenant data contract, casting the id fields to int
        /// and copying start and stop times as they are. A null argument throws when its first
        /// field is read.
        /// </summary>
        public static Core.DataContracts.Tenants.ShiftHour ToDataContract(ShiftHour sec)
        {
            var claimsRoles = new Core.DataContracts.Tenants.ShiftHour
            {
                ShiftHourId = (int)sec.shiftHourId,
                ShiftId = (int)sec.shiftId,
                WeekDay_rsId = (int)sec.weekDay_rsId,
                StartTime = sec.startTime,
                StopTime = sec.stopTime
            };

            return claimsRoles;
        }

        /// <summary>
        /// For RunState, PartCountFeature, UserScreenFeature : Use to compute EquipmentLogDataLegacy
        /// </summary>
        public static List<Core.DataContracts.Tenants.EquipmentCurrentPartNumberDataLegacy> ProcessCurrentPartNumberDataLegacy(
            List<Core.DataContracts.Tenants.EquipmentCurrentPartNumberDataLegacy> data,
            List<CurrentEquipmentPartCount> lstEqPartCountEvent)
        {
            // Updates each record in place and returns the same list instance.
            foreach (Core.DataContracts.Tenants.EquipmentCurrentPartNumberDataLegacy currentPartNumber in data)
            {
                // An inactive record is cleared before counting, so its totals are then matched
                // against events whose partNumber is the empty string.
                if (currentPartNumber.CurrentlyActive == 0)
                {
                    currentPartNumber.partNumberId = 0;
                    currentPartNumber.partNumber = "";
                }

                // Matching needs partCountTypeId to be set on the events, as
                // ProcessSetPartCountTypeIntoCurrentPartCount does. Events without a matching type
                // are not counted. Example: good events of 5 and 3 and a scrap event of 2 give
                // GoodPartCount 8 and ScrapPartCount 2.
                int goodPartCount = lstEqPartCountEvent.Where(x => x.equipmentId == currentPartNumber.equipmentId
                                    && x.partNumber == currentPartNumber.partNumber
                                    && x.partCountTypeId == (int)Shared.PartCountType.PartCount_Good).Select(x => x.quantity).Sum();

                int scrapPartCount = lstEqPartCountEvent.Where(x => x.equipmentId == currentPartNumber.equipmentId
                                    && x.partNumber == currentPartNumber.partNumber
                                    && x.partCountTypeId == (int)Shared.PartCountType.PartCount_Scrap).Select(x => x.quantity).Sum();

                // Takes the notes of the newest scrap event, or null when there is none.
                string scrapNotes = lstEqPartCountEvent.Where(x => x.equipmentId == currentPartNumber.equipmentId
                                && x.partNumber == currentPartNumber.partNumber
                                && x.partCountTypeId == (int)Shared.PartCountType.PartCount_Scrap).OrderByDescending(x => x.lastTimeStamp)
                                .Select(x => x.notes).FirstOrDefault();

                int performancePartCount = lstEqPartCountEvent.Where(x => x.equipmentId == currentPartNumber.equipmentId
                                    && x.partNumber == currentPartNumber.partNumber
                                    && x.partCountTypeId == (int)Shared.PartCountType.PartCount_Performance).Select(x => x.quantity).Sum();

                // Totals are written only when positive, so a record keeps its existing good or
                // scrap values when the sum is zero or negative. Scrap notes are replaced only
                // together with a positive scrap count.
                if (goodPartCount > 0)
                    currentPartNumber.GoodPartCount = goodPartCount;

                if (scrapPartCount > 0)
                {
                    currentPartNumber.ScrapPartCount = scrapPartCount;
                    currentPartNumber.ScrapNotes = scrapNotes;
                }
            }
            return data;
        }

        /// <summary>
        /// Host: Use to compute EquipmentLogData
        /// </summary>
        public static List<DXCommon.CurrentData.EquipmentCurrentPartNumberData> ProcessCurrentPartNumberData(
            List<DXCommon.CurrentData.EquipmentCurrentPartNumberData> data,
            List<CurrentEquipmentPartCount> lstEqPartCountEvent)
        {
            // Uses the same rules as ProcessCurrentPartNumberDataLegacy, but reads the equipment
            // id through the ACurrentEquipmentData base type and changes each record in place.
            foreach (DXCommon.CurrentData.EquipmentCurrentPartNumberData currentPartNumber in data)
            {
                if (currentPartNumber.CurrentlyActive == 0)
                {
                    currentPartNumber.partNumberId = 0;
                    currentPartNumber.partNumber = "";
                }

                int goodPartCount = lstEqPartCountEvent.Where(x => x.equipmentId == ((DXCommon.CurrentData.ACurrentEquipmentData)currentPartNumber).EquipmentId
                                    && x.partNumber == currentPartNumber.partNumber
                                    && x.partCountTypeId == (int)Shared.PartCountType.PartCount_Good).Select(x => x.quantity).Sum();

                int scrapPartCount = lstEqPartCountEvent.Where(x => x.equipmentId == ((DXCommon.CurrentData.ACurrentEquipmentData)currentPartNumber).EquipmentId
                                    && x.partNumber == currentPartNumber.partNumber
                                    && x.partCountTypeId == (int)Shared.PartCountType.PartCount_Scrap).Select(x => x.quantity).Sum();

                string scrapNotes = lstEqPartCountEvent.Where(x => x.equipmentId == ((DXCommon.CurrentData.ACurrentEquipmentData)currentPartNumber).EquipmentId
                                && x.partNumber == currentPartNumber.partNumber
                                && x.partCountTypeId == (int)Shared.PartCountType.PartCount_Scrap).OrderByDescending(x => x.lastTimeStamp)
                                .Select(x => x.notes).FirstOrDefault();

                int performancePartCount = lstEqPartCountEvent.Where(x => x.equipmentId == ((DXCommon.CurrentData.ACurrentEquipmentData)currentPartNumber).EquipmentId
                                    && x.partNumber == currentPartNumber.partNumber
                                    && x.partCountTypeId == (int)Shared.PartCountType.PartCount_Performance).Select(x => x.quantity).Sum();

                if (goodPartCount > 0)
                    currentPartNumber.GoodPartCount = goodPartCount;

                if (scrapPartCount > 0)
                {
                    currentPartNumber.ScrapPartCount = scrapPartCount;
                    currentPartNumber.ScrapNotes = scrapNotes;
                }
            }
            return data;
        }

        /// <summary>
        /// Sets the counter type on every event whose partCountId matches, changing the events in
        /// place. If lstPartCount repeats a partCountId, the later entry's type wins. Events with
        /// no match keep their current type.
        /// </summary>
        public static List<CurrentEquipmentPartCount> ProcessSetPartCountTypeIntoCurrentPartCount(
            List<CurrentEquipmentPartCount> lstEqPartCountEvent,
            List<PartCount> lstPartCount)
        {
            foreach (PartCount partCount in lstPartCount)
            {
                lstEqPartCountEvent.Where(x => x.partCountId == partCount.partCountId).ToList()
                                   .ForEach(y => y.partCountTypeId = partCount.partCountTypeId);
            }

            return lstEqPartCountEvent;
        }

        /// <summary>
        /// When the cache holds an entry with the same equipment, part number and counter, its
        /// quantity is added into currentCount and false is returned. Example: cached 10 plus
        /// incoming 2 leaves currentCount.quantity at 12. The first match found is used. A null or
        /// empty cache returns true and leaves the count unchanged.
        /// </summary>
        internal static bool ProcessInsertCurrentEquipmentPartCountEvent(CurrentEquipmentPartCount currentCount, List<CurrentEquipmentPartCount> lstCacheData)
        {
            bool isNewEvent = true;

            if (lstCacheData != null && lstCacheData.Count > 0)
            {
                CurrentEquipmentPartCount cachedCount = lstCacheData.Where(x => x.equipmentId == currentCount.equipmentId
                                                                            && x.partNumber == currentCount.partNumber
                                                                            && x.partCountId == currentCount.partCountId)
                                                                    .FirstOrDefault();
                if (cachedCount != null)
                {
                    currentCount.quantity += cachedCount.quantity;
                    isNewEvent = false;
                }
            }

            return isNewEvent;
        }

        /// <summary>
        /// Delegates to ProcessCurrentPartCountDateChange, which takes the same values in a
        /// different parameter order. The list created first is replaced by the result.
        /// </summary>
        public static List<CurrentEquipmentPartCount> ProcessCurrentPartCountByEquipment(DateTime dtCurrentDateTime, DateTime dtPartStart, int equipmentId, List<CurrentEquipmentPartCount> lstCacheData)
        {
            List<CurrentEquipmentPartCount> localEqPartCountEvent = new List<CurrentEquipmentPartCount>();

            localEqPartCountEvent = ProcessCurrentPartCountDateChange(equipmentId, lstCacheData, dtCurrentDateTime, dtPartStart);

            return localEqPartCountEvent;
        }

        /// <summary>
        /// Return the data by equipmentId that is not equal to the equipmentActiveShiftId. 
        /// The data will be use to increment the current part count event of the equipment to be process.
        /// </summary>
        /// <param name="p_equipmentId"></param>
        /// <param name="p_lstCacheData"></param>
        /// <param name="p_equipmentActiveShiftId"></param>
        /// <returns></returns>
        public static List<CurrentEquipmentPartCount> GetCurrentEquipmentPartCountNotInCurrentShift(int p_equipmentId,
            List<CurrentEquipmentPartCount> p_lstCacheData, int p_equipmentActiveShiftId)
        {
            List<CurrentEquipmentPartCount> localEqPartCountEvent = new List<CurrentEquipmentPartCount>();
            // A null cache throws here. With an active shift id of 0, as GetEquipmentActiveShiftId
            // returns when no shift is found, only rows with shiftId 0 are left out.
            localEqPartCountEvent = p_lstCacheData.Where(x => x.equipmentId == p_equipmentId &&
                                                       x.shiftId != p_equipmentActiveShiftId).ToList();

            return localEqPartCountEvent;
        }

        public static List<CurrentEquipmentPartCount> ProcessCurrentPartCountDateChange(int equipmentId, List<CurrentEquipmentPartCount> lstCacheData, DateTime dtCurrentDateTime, DateTime dtPartStart)
        {
            List<CurrentEquipmentPartCount> lstCurrentEquipmentPartCount = new List<CurrentEquipmentPartCount>();

            List<CurrentEquipmentPartCount> localEqPartCountEvent = new List<CurrentEquipmentPartCount>();

            // A null cache is treated as empty, so the method returns an empty list.
            if (lstCacheData != null) localEqPartCountEvent = lstCacheData.Where(x => x.equipmentId == equipmentId).ToList();

            if (localEqPartCountEvent.Count > 0)
            {
                foreach (CurrentEquipmentPartCount p in localEqPartCountEvent)
                {
                    // Keeps copies of rows stamped at or before the part start. Example: with a
                    // start of 08:00 and a current time of 09:00, a row at 07:30 is kept and a row
                    // at 08:30 is dropped. If the current time is earlier than the part start,
                    // nothing is kept.
                    if (dtPartStart >= p.lastTimeStamp && dtCurrentDateTime >= dtPartStart)
                    {
                        CurrentEquipmentPartCount clone = p.Clone() as CurrentEquipmentPartCount;
                        lstCurrentEquipmentPartCount.Add(clone);
                    }
                }
            }

            return lstCurrentEquipmentPartCount;
        }
    }
}
