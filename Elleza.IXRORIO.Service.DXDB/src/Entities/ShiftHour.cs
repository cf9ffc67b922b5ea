/*
 * Holds a shift hour: its id, shift id, weekday id, optional start and stop times and a local time
 * zone flag, with value equality, a matching hash and a shallow copy.
 */
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    public class ShiftHour : ICloneable
    {
        public long shiftHourId { set; get; }
        public long shiftId { set; get; }
        public long weekDay_rsId { set; get; }
        public DateTime? startTime { set; get; }
        public DateTime? stopTime { set; get; }
        /// <summary>
        /// Not compared in Equals nor hashed, so two hours differing only in this flag count as
        /// equal.
        /// </summary>
        public bool isLocalTimeZone { set; get; }     

        public override bool Equals(object obj)
        {
            var item = obj as ShiftHour;

            if (item != null)
            {
                return (item.shiftHourId == this.shiftHourId
                    && item.shiftId == this.shiftId
                    && item.weekDay_rsId == this.weekDay_rsId
                    && item.startTime == this.startTime
                    && item.stopTime == this.stopTime);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // A null start or stop time adds 0, since an empty nullable hashes to 0.
            return shiftHourId.GetHashCode() ^
                   shiftId.GetHashCode() ^
                   weekDay_rsId.GetHashCode() ^
                   startTime.GetHashCode() ^
                   stopTime.GetHashCode();
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
