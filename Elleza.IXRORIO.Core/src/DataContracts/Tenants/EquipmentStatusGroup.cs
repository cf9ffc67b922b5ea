/*
 * Holds a named group of equipment statuses, with its type and status id.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class EquipmentStatusGroup
    {
        public int EquipmentStatusGroupId { get; set; }
        public int EquipmentStatusTypeId { get; set; }
        public int StatusId { get; set; }
        public string EquipmentStatusGroupName { get; set; }
    }
}
