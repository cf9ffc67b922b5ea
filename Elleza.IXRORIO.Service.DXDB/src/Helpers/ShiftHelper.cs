using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXDB.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXDB.Helpers
{
    /// <summary>
    /// Shift lookups on the lists of ShiftDB and EquipmentDB. The shifts of an equipment's plant are those of the
    /// shift groups of that plant; the shifts assigned to it are those of its Equipment_ShiftGroup rows.
    /// </summary>
    public static class ShiftHelper
    {
        /// <summary>
        /// The shift hours of the shifts of the equipment's plant.
        /// </summary>
        public static List<ShiftHour> GetShiftHoursForEquipmentIdFromLists(int p_equipmentId, List<ShiftHour> p_lstShiftHours, List<Shift> p_lstShifts, List<ShiftGroup> p_lstShiftGroups, List<Plant> p_lstPlants, List<Equipment> p_lstEquipment)
        {
            var oEquipment = EquipmentHelper.GetEquipmentByIdFromLists(p_equipmentId, p_lstEquipment);
            var lstGroupIds = p_lstShiftGroups.Where(x => oEquipment != null && x.plantId == oEquipment.plantId).Select(x => x.shiftGroupId).ToList();
            var lstShiftIds = p_lstShifts.Where(x => lstGroupIds.Contains(x.shiftGroupId)).Select(x => (long)x.shiftId).ToList();
            return p_lstShiftHours.Where(x => lstShiftIds.Contains(x.shiftId)).ToList();
        }

        /// <summary>
        /// The shifts of the shift groups assigned to the equipment.
        /// </summary>
        public static List<long> GetShiftIdsForEquipmentFromLists(int p_equipmentId, List<Equipment_ShiftGroup> p_lstEquipmentShiftGroups, List<ShiftGroup> p_lstShiftGroups, List<Shift> p_lstShifts, List<Equipment> p_lstEquipment)
        {
            var lstGroupIds = p_lstEquipmentShiftGroups.Where(x => x.equipmentId == p_equipmentId).Select(x => x.shiftGroupId).ToList();
            return p_lstShifts.Where(x => lstGroupIds.Contains(x.shiftGroupId)).Select(x => (long)x.shiftId).ToList();
        }

        /// <summary>
        /// The breaks of the active shifts' hours, one copy per shift hour carrying that hour's weekday.
        /// </summary>
        public static List<ShiftBreak> GetShiftBreaksForEquipmentAndActiveShiftsFromLists(int p_equipmentId, List<long> p_lstActiveShiftIds, List<ShiftBreak_ShiftHour> p_lstShiftBreakShiftHours, List<ShiftHour> p_lstShiftHours, List<ShiftBreak> p_lstShiftBreaks, List<Shift> p_lstShifts, List<ShiftGroup> p_lstShiftGroups, List<Plant> p_lstPlants, List<Equipment> p_lstEquipment)
        {
            var lstHours = GetShiftHoursForEquipmentIdFromLists(p_equipmentId, p_lstShiftHours, p_lstShifts, p_lstShiftGroups, p_lstPlants, p_lstEquipment).Where(x => p_lstActiveShiftIds.Contains(x.shiftId)).ToList();
            var lstBreaks = new List<ShiftBreak>();
            foreach (var oLink in p_lstShiftBreakShiftHours)
            {
                var oHour = lstHours.FirstOrDefault(x => x.shiftHourId == oLink.shiftHourId);
                var oBreak = p_lstShiftBreaks.FirstOrDefault(x => x.shiftBreakId == oLink.shiftBreakId);
                if (oHour != null && oBreak != null)
                {
                    var oCopy = (ShiftBreak)oBreak.Clone();
                    oCopy.weekDay_rsId = oHour.weekDay_rsId;
                    lstBreaks.Add(oCopy);
                }
            }
            return lstBreaks;
        }

        /// <summary>
        /// Keeps the breaks of the shifts that can overlap the date: those of its weekday and of the day before,
        /// whose break may run past midnight.
        /// </summary>
        public static List<ShiftBreak> ShiftBreaksOverlapShifts(List<ShiftBreak> p_lstShiftBreaks, DateTime p_date)
        {
            var lstDays = new[] { p_date.AddDays(-1), p_date }.Select(x => (long)(WeekDays)Enum.Parse(typeof(WeekDays), x.DayOfWeek.ToString())).ToList();
            return p_lstShiftBreaks.Where(x => lstDays.Contains(x.weekDay_rsId)).ToList();
        }

        public static string GetShiftNameForShiftIdFromLists(long p_shiftId, List<Shift> p_lstShifts)
        {
            return p_lstShifts.FirstOrDefault(x => x.shiftId == p_shiftId)?.shiftName;
        }
    }
}
