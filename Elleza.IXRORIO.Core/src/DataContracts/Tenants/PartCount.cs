/*
 * Defines one part count with its type, identifier, color and status. The parent id is nullable.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class PartCount
    {
        public int partCountId { get; set; }
        public int partCountTypeId { get; set; }
        public string partCountIdentifier { get; set; }
        public string partCountDescription { get; set; }
        public int partCountColor { get; set; }
        public int? parentPartCountId { get; set; }
        public byte statusId { get; set; }
    }
}
