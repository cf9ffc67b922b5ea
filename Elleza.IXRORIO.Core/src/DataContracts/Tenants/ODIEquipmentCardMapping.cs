/*
 * Pairs a string MappingId with a resource key.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class ODIEquipmentCardMapping
    {
        public string MappingId { get; set; }
        public string ResourceKey { get; set; }
    }
}
