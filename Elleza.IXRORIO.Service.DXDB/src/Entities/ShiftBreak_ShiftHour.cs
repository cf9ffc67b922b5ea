/*
 * Maps the ShiftBreak_ShiftHour link table as a pair of int ids, with value equality on the pair
 * and a shallow copy; neither id has a Key attribute.
 */
using Dapper;
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("ShiftBreak_ShiftHour")]
    public class ShiftBreak_ShiftHour : ICloneable
    {
        public int shiftBreakId { set; get; }
        public int shiftHourId { set; get; }

        public override bool Equals(object obj)
        {
            var item = obj as  ShiftBreak_ShiftHour;

            if (item == null)
            {
                return false;
            }

            return (item.shiftBreakId == this.shiftBreakId
                    && item.shiftHourId == this.shiftHourId);
        }

        /// <summary>
        /// Symmetric XOR: break 4 with hour 9 and break 9 with hour 4 share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return shiftBreakId.GetHashCode() ^
                   shiftHourId.GetHashCode();
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
