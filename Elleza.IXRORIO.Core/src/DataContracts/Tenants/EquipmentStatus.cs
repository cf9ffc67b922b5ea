/*
 * Holds one equipment status definition: its type, identifier, description, an integer color
 * value, status and notes-required ids, and an optional parent status id.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class EquipmentStatus
    {
        public int EquipmentStatusId { get; set; }
        public int EquipmentStatusTypeId { get; set; }
        public string EquipmentStatusIdentifier { get; set; }
        public string EquipmentStatusDescription { get; set; }
        public int EquipmentStatusColor { get; set; }
        public int StatusId { get; set; }
        public int NotesRequiredId { get; set; }
        public int? equipmentParentStatusId { get; set; }
    }
}
