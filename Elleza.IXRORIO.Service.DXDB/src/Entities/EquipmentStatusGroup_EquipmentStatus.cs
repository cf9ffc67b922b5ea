/*
 * Maps the link table pairing an equipment status with a status group, with value equality on the
 * pair, a text form and a shallow copy; neither id carries a Key attribute.
 */
using Dapper;
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("EquipmentStatusGroup_EquipmentStatus")]
    public class EquipmentStatusGroup_EquipmentStatus : ICloneable
    {
        public int equipmentStatusid { set; get; }
        public int equipmentStatusGroupId { set; get; }

        public override bool Equals(object obj)
        {
            var item = obj as EquipmentStatusGroup_EquipmentStatus;

            if (item == null)
            {
                return false;
            }

            return (item.equipmentStatusGroupId == this.equipmentStatusGroupId
                    && item.equipmentStatusid == this.equipmentStatusid);

        }

        /// <summary>
        /// XOR is symmetric, so the pair (group 3, status 5) and (group 5, status 3) share a hash
        /// though Equals tells them apart.
        /// </summary>
        public override int GetHashCode()
        {
            return equipmentStatusGroupId.GetHashCode() ^
                   equipmentStatusid.GetHashCode();
        }

        public override string ToString()
        {
            return "EquipmentStatusGroupId:" + this.equipmentStatusGroupId.ToString() +
                   " EquipmentStatusid:" + this.equipmentStatusid.ToString();
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
