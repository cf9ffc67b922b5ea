/*
 * Pairs an equipment id with a shift group id, with value equality on the pair and a shallow copy;
 * it carries no Table attribute.
 */
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    public class Equipment_ShiftGroup : ICloneable
    {
        public int equipmentId { set; get; }
        public int shiftGroupId { set; get; }

        public override bool Equals(object obj)
        {
            var item = obj as Equipment_ShiftGroup;

            if (item == null)
            {
                return false;
            }

            return (item.shiftGroupId == this.shiftGroupId
                    && item.equipmentId == this.equipmentId);
        }

        /// <summary>
        /// XOR makes the hash symmetric and self-cancelling: equipment 2 in group 2 gives 2 ^ 2 =
        /// 0.
        /// </summary>
        public override int GetHashCode()
        {
            return shiftGroupId.GetHashCode() ^
                   equipmentId.GetHashCode();
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
