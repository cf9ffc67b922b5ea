/*
 * Links one equipment status to an equipment status group.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class EquipmentStatusGroup_EquipmentStatus
    {
        public int EquipmentStatusid { get; set; }
        public int EquipmentStatusGroupId { get; set; }
    }
}
