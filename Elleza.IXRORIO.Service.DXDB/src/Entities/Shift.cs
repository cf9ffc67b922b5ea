/*
 * Holds a shift's id, shift group id, name and byte status, with value equality over all four, a
 * matching hash and a shallow copy; it has no Table attribute.
 */
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    public class Shift : ICloneable
    {
        public int shiftId { set; get; }
        public int shiftGroupId { set; get; }
        public string shiftName { set; get; }

        /// <summary>
        /// A byte, so the status ranges from 0 to 255 and its hash is the value itself.
        /// </summary>
        public byte statusId { set; get; }
        public override bool Equals(object obj)
        {
            var item = obj as Shift;

            if (item == null)
            {
                return false;
            }

            return (item.shiftGroupId == this.shiftGroupId
                    && item.shiftId == this.shiftId
                    && item.shiftName == this.shiftName
                    && item.statusId == this.statusId);
        }

        public override int GetHashCode()
        {
            // A null shiftName hashes as 0.
            return shiftGroupId.GetHashCode() ^
                   shiftId.GetHashCode() ^
                   (shiftName?.GetHashCode() ?? 0) ^
                   statusId.GetHashCode();
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
