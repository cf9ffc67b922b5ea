/*
 * Holds one equipment status type: its id, a name resource key, and start and end strings.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class EquipmentStatusType
    {
        public int EquipmentStatusTypeId { get; set; }
        public string EquipmentStatusTypeNameResourceKey { get; set; }
        public string EquipmentStatusTypeStart { get; set; }
        public string EquipmentStatusTypeEnd { get; set; }
    }
}
