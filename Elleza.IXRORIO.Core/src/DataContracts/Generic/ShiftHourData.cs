/*
 * Records one shift hour for a plant with its start, stop and change times, plus a static DeepCopy
 * that builds an independent duplicate.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class ShiftHourData
    {
        public int PlantId { get; set; }
        public int ShiftGroupId { get; set; }
        public int ShiftId { get; set; }
        public string ShiftName { get; set; }
        public int ShiftHourId { get; set; }
        public int ShiftHourHistId { get; set; }
        public int WeekDay_rsId { get; set; }
        public DateTimeOffset ShiftHourStartTime { get; set; }
        public DateTimeOffset ShiftHourStopTime { get; set; }
        public DateTimeOffset ChangeDate { get; set; }
        /// <summary>
        /// Active is a byte rather than a bool, so it can hold any value from 0 to 255.
        /// </summary>
        public byte Active { get; set; }
        public string PlantTimeZoneId { get; set; }
        public int EquipmentId { get; set; }

        /// <summary>
        /// Copies all thirteen properties. Each is a value type (DateTimeOffset keeps its offset)
        /// or an immutable string, so the result shares no mutable state with other. A null other
        /// throws NullReferenceException on the first property read.
        /// </summary>
        public static ShiftHourData DeepCopy(ShiftHourData other)
        {
            return new ShiftHourData
            {
                PlantId = other.PlantId,
                ShiftGroupId = other.ShiftGroupId,
                ShiftId = other.ShiftId,
                ShiftName = other.ShiftName,
                ShiftHourId = other.ShiftHourId,
                ShiftHourHistId = other.ShiftHourHistId,
                WeekDay_rsId = other.WeekDay_rsId,
                ShiftHourStartTime = other.ShiftHourStartTime,
                ShiftHourStopTime = other.ShiftHourStopTime,
                ChangeDate = other.ChangeDate,
                Active = other.Active,
                PlantTimeZoneId = other.PlantTimeZoneId,
                EquipmentId = other.EquipmentId
            };
        }

    }

}
