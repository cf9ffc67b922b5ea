/*
 * Assigns an equipment status group to an equipment, with an active flag.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class EquipmentStatusGroupAssignment
    {
        public int equipmentStatusGroupId { get; set; }
        public int equipmentId { get; set; }
        public bool isActive { get; set; }
    }
}
