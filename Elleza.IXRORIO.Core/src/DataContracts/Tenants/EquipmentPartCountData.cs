/*
 * Links an equipment id to one part count's type, identifier, description, color and parent id.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class EquipmentPartCountData
    {
        public int equipmentId { get; set; }
        public int partCountId { get; set; }
        public int partCountTypeId { get; set; }
        public string partCountIdentifier { get; set; }
        public string partCountDescription { get; set; }
        public int partCountColor { get; set; }
        public int parentPartCountId { get; set; }
    }
}
