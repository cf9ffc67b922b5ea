/*
 * Maps the EquipmentStatusType table with equipmentStatusTypeID as key; four of its five
 * properties are strings, and equality, hashing and the text form all cover the full set of five.
 */
using Dapper;
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("EquipmentStatusType")]
    public class EquipmentStatusType : ICloneable
    {
        [Key]
        public int equipmentStatusTypeID { set; get; }
        public string equipmentStatusTypeName_ResourceKey { set; get; }
        public string equipmentStatusTypeStart { set; get; }
        public string equipmentStatusTypeEnd { set; get; }
        public string equipmentStatusType { set; get; }
        /// <summary>
        /// Every string is compared by content with ==, so a null column matches only another null
        /// and the comparison never throws on nulls.
        /// </summary>
        public override bool Equals(object obj)
        {
            var item = obj as EquipmentStatusType;

            if (item == null)
            {
                return false;
            }

            return (item.equipmentStatusTypeID == this.equipmentStatusTypeID
                    && item.equipmentStatusTypeName_ResourceKey == this.equipmentStatusTypeName_ResourceKey
                    && item.equipmentStatusTypeStart == this.equipmentStatusTypeStart
                    && item.equipmentStatusTypeEnd == this.equipmentStatusTypeEnd
                    && item.equipmentStatusType == this.equipmentStatusType);
        }

        public override int GetHashCode()
        {
            // Any null string column hashes as 0, as Equals accepts two nulls as equal.
            return equipmentStatusTypeID.GetHashCode() ^
                   (equipmentStatusTypeName_ResourceKey?.GetHashCode() ?? 0) ^
                   (equipmentStatusTypeStart?.GetHashCode() ?? 0) ^
                   (equipmentStatusTypeEnd?.GetHashCode() ?? 0) ^
                   (equipmentStatusType?.GetHashCode() ?? 0);
        }

        /// <summary>
        /// Each null string prints as nothing after its label, since string concatenation treats
        /// null as empty.
        /// </summary>
        public override string ToString()
        {
            return "EquipmentStatusTypeID:" + this.equipmentStatusTypeID.ToString() +
                   " EquipmentStatusTypeName_ResourceKey:" + this.equipmentStatusTypeName_ResourceKey +
                   " EquipmentStatusTypeStart:" + this.equipmentStatusTypeStart +
                   " EquipmentStatusTypeEnd:" + this.equipmentStatusTypeEnd +
                   " equipmentStatusType:" + this.equipmentStatusType;
        }

        /// <summary>
        /// The id is an int and the rest are immutable strings, so the shallow copy is fully
        /// independent of the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
