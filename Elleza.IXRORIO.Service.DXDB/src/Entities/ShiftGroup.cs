/*
 * Holds a shift group's id, plant id, name and byte status, with value equality over all four, a
 * matching hash and a shallow copy; it has no Table attribute.
 */
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    public class ShiftGroup : ICloneable
    {
        public int shiftGroupId { set; get; }
        public int plantId { set; get; }
        public string shiftGroupName { set; get; }
        public byte statusId { set; get; }

        public override bool Equals(object obj)
        {
            var item = obj as ShiftGroup;

            if (item == null)
            {
                return false;
            }

            // Includes the id, so two groups with the same plant, name and status but different
            // ids are unequal.
            return (item.shiftGroupId == this.shiftGroupId
                    && item.plantId == this.plantId
                    && item.shiftGroupName == this.shiftGroupName
                    && item.statusId == this.statusId);
        }

        public override int GetHashCode()
        {
            // A null shiftGroupName hashes as 0.
            return shiftGroupId.GetHashCode() ^
                   plantId.GetHashCode() ^
                   (shiftGroupName?.GetHashCode() ?? 0) ^
                   statusId.GetHashCode();
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
