/*
 * Maps the EquipmentGroup table, with an optional parentGroupId, and gives value equality over all
 * five properties plus a text form; it has no Key attribute and no copy method.
 */
using Dapper;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("EquipmentGroup")]
    public class EquipmentGroup
    {
        public int equipmentGroupId { set; get; }
        public int plantId { set; get; }
        public string equipmentGroupName { set; get; }
        public int ordinal { set; get; }
        public int? parentGroupId { set; get; }

        public override bool Equals(object obj)
        {
            var item = obj as EquipmentGroup;

            if(item != null)
            {
                // A null parentGroupId equals only another null, through the lifted == on int?.
                return (item.equipmentGroupId == this.equipmentGroupId
                    && item.plantId == this.plantId
                    && item.equipmentGroupName == this.equipmentGroupName
                    && item.ordinal == this.ordinal
                    && item.parentGroupId == this.parentGroupId);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // A null parentGroupId or equipmentGroupName hashes to 0.
            return equipmentGroupId.GetHashCode() ^
                   plantId.GetHashCode() ^
                   (equipmentGroupName?.GetHashCode() ?? 0) ^
                   ordinal.GetHashCode() ^
                   parentGroupId.GetHashCode();
        }

        /// <summary>
        /// A null parentGroupId prints as an empty value, so the text ends in "parentGroupId:" with
        /// nothing after it.
        /// </summary>
        public override string ToString()
        {
            return "equipmentGroupId:" + this.equipmentGroupId.ToString() +
                   " plantId:" + this.plantId.ToString() +
                   " equipmentGroupName:" + this.equipmentGroupName +
                   " ordinal:" + this.ordinal.ToString() +
                   " parentGroupId:" + this.parentGroupId.ToString();
        }
    }
}
