/*
 * Joins an equipment's id and name to one part count's type, identifier, description, color and
 * parent type id.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class PartCountData
    {
        public int equipmentId { get; set; }
        public string equipmentName { get; set; }
        public int partCountId { get; set; }
        public int partCountTypeId { get; set; }
        public string partCountIdentifier { get; set; }
        public string partCountDescription { get; set; }
        public int partCountColor { get; set; }
        public int parentPartCountTypeId { get; set; }
    }
}
