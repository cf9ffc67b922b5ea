/*
 * Maps the EquipmentStatusGroup table with equipmentStatusGroupId as key, and gives it value
 * equality, a matching hash, a text form and a shallow copy, each built from the same four
 * properties.
 */
using Dapper;
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("EquipmentStatusGroup")]
    public class EquipmentStatusGroup : ICloneable
    {
        [Key]
        public int equipmentStatusGroupId { set; get; }
        public int equipmentStatusTypeId { set; get; }
        public int statusId { set; get; }
        public string equipmentStatusGroupName { set; get; }

        public override bool Equals(object obj)
        {
            var item = obj as EquipmentStatusGroup;

            if (item == null)
            {
                return false;
            }

            // Includes the key, so two groups with identical name, type and status but different
            // ids are not equal.
            return (item.equipmentStatusGroupId == this.equipmentStatusGroupId
                    && item.equipmentStatusTypeId == this.equipmentStatusTypeId
                    && item.statusId == this.statusId
                    && item.equipmentStatusGroupName == this.equipmentStatusGroupName);
        }

        /// <summary>
        /// Equal ints cancel under XOR: group 3 of type 3 leaves only statusId and the name in the
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            // A null equipmentStatusGroupName hashes as 0.
            return equipmentStatusGroupId.GetHashCode() ^
                   equipmentStatusTypeId.GetHashCode() ^
                   statusId.GetHashCode() ^
                   (equipmentStatusGroupName?.GetHashCode() ?? 0);
        }

        public override string ToString()
        {
            return "EquipmentStatusGroupId:" + this.equipmentStatusGroupId.ToString() +
                   " equipmentStatusTypeId:" + this.equipmentStatusTypeId.ToString() +
                   " statusId:" + this.statusId.ToString() +
                   " EquipmentStatusGroupName:" + this.equipmentStatusGroupName;
        }

        /// <summary>
        /// Copies are independent since the four properties are ints and an immutable string.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
