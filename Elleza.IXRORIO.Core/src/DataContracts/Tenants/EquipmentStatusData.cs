/*
 * Holds one equipment status definition for an equipment. The parent status id is nullable, so a
 * status can have no parent.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class EquipmentStatusData
    {
        public int EquipmentId { get; set; }
        public int EquipmentStatusId { get; set; }
        public int EquipmentStatusTypeId { get; set; }
        public string EquipmentStatusIdentifier { get; set; }
        public string EquipmentStatusDescription { get; set; }
        public int EquipmentStatusColor { get; set; }
        public int? EquipmentParentStatusId { get; set; }
        public int NotesRequiredId { get; set; }
        public int StatusId { get; set; }
    }
}
