/*
 * Time utilities for equipment data: minute differences, converting timestamps into an equipment's
 * time zone and checking timestamp text.
 */
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXDB.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXDB.Helpers
{
    public static class TimeHelper
    {
        public static double GetTotalMinutes(DateTime p_dateTimeNow, DateTime? p_dateTime)
        {
            // Result is rounded to two decimals, e.g. 10:30 minus 10:00 gives 30.0; a null second
            // value gives 0 and a later second value gives a negative number.
            return Math.Round(p_dateTime != null ? p_dateTimeNow.Subtract(p_dateTime.Value).TotalMinutes : 0, 2);
        }

        public static DateTimeOffset ConvertTimeStampToEquipmentId(string p_connectionString, DateTimeOffset p_timeStamp, int p_equipmentHistId)
        {
            // A new EquipmentDB is built on every call to look up the zone.
            var dbHelper = new EquipmentDB(p_connectionString);

            return Core.TimeHelper.ConvertDateTimeOffsetToTimeZoneId(p_timeStamp, dbHelper.GetTimeZoneIdByEquipmentId(p_equipmentHistId));
        }

        public static string GetTimeZoneIdByEquipmentId(int p_equipmentId, List<Equipment> equipmentList)
        {
            var timeZoneId = Core.TimeHelper.GetLocalTimeZoneId();
            // First match wins; with no match the local time zone id from the previous line is
            // kept.
            var equipment = equipmentList.Where(x => x.equipmentID == p_equipmentId).FirstOrDefault();
            if (equipment != null)
                timeZoneId = equipment.timeZone;
            return timeZoneId;
        }

        public static bool IsValidDateTime(string timeStamp)
        {
            DateTime validDateTime;
            // Null or empty text is invalid without parsing; otherwise DateTime.TryParse decides,
            // using the current culture.
            return !string.IsNullOrEmpty(timeStamp) ? DateTime.TryParse(timeStamp, out validDateTime) : false;
        }
    }
}
