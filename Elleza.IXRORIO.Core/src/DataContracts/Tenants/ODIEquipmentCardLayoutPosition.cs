/*
 * One slot in a card layout: the mapped item placed at Position, with a size and a Priority, plus
 * a resource key and a string.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class ODIEquipmentCardLayoutPosition
    {
        public int LayoutPositionId { get; set; }

        public int CardId { get; set; }

        public int CardSize { get; set; }

        public string MappingId { get; set; }

        public int Position { get; set; }

        public int Priority { get; set; }

        public string ResourceKey { get; set; }

        public string ResourceString { get; set; }
    }
}
