/*
 * Holds a shift break with an equipment status id, a name, optional start and stop times, a short
 * status and a weekday id, and gives value equality, a matching hash and a shallow copy.
 */
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    public class ShiftBreak : ICloneable
    {
        public long shiftBreakId { set; get; }
        public long equipmentStatusId { set; get; }
        public string shiftBreakName { set; get; }
        public DateTime? startTime { set; get; }
        public DateTime? stopTime { set; get; }
        public short statusId { set; get; }
        /// <summary>
        /// Left out of Equals and GetHashCode, so two breaks that differ only in this weekday id
        /// compare equal.
        /// </summary>
        public long weekDay_rsId { set; get; }

        public override bool Equals(object obj)
        {
            var item = obj as ShiftBreak;

            if (item != null)
            {
                // The nullable times use lifted ==, so two null start times match, and set times
                // must agree to the tick.
                return (item.shiftBreakId == this.shiftBreakId
                    && item.equipmentStatusId == this.equipmentStatusId
                    && item.shiftBreakName == this.shiftBreakName
                    && item.startTime == this.startTime
                    && item.stopTime == this.stopTime
                    && item.statusId == this.statusId);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // A null start or stop time or shiftBreakName hashes to 0.
            return shiftBreakId.GetHashCode() ^
                   equipmentStatusId.GetHashCode() ^
                   (shiftBreakName?.GetHashCode() ?? 0) ^
                   startTime.GetHashCode() ^
                   stopTime.GetHashCode() ^
                   statusId.GetHashCode();
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
