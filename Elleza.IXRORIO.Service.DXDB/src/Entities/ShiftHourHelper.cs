/*
 * Carries a shift hour together with a status identifier and description, and gives value equality
 * on the hour's ids and times only; it has no table mapping or copy method.
 */
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    public class ShiftHourHelper
    {
        public long ShiftHourId { set; get; }
        public long ShiftId { set; get; }
        public long WeekDay_rsId { set; get; }
        /// <summary>
        /// Neither this nor the description takes part in Equals or GetHashCode, so helpers for the
        /// same hour with different status text are equal.
        /// </summary>
        public string equipmentStatusIdentifier { set; get; }
        public string equipmentStatusDescription { set; get; }
        public DateTime? StartTime { set; get; }
        public DateTime? StopTime { set; get; }

        public override bool Equals(object obj)
        {
            // Only other ShiftHourHelper objects can be equal to this one.
            var item = obj as ShiftHourHelper;

            if (item != null)
            {
                return (item.ShiftHourId == this.ShiftHourId
                    && item.ShiftId == this.ShiftId
                    && item.WeekDay_rsId == this.WeekDay_rsId
                    && item.StartTime == this.StartTime
                    && item.StopTime == this.StopTime);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Null times hash to 0; ShiftHourId 2 and ShiftId 2 cancel under XOR.
            return ShiftHourId.GetHashCode() ^
                   ShiftId.GetHashCode() ^
                   WeekDay_rsId.GetHashCode() ^
                   StartTime.GetHashCode() ^
                   StopTime.GetHashCode();
        }
    }
}
