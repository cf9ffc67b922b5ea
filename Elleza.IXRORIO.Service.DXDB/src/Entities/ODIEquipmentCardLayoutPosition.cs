/*
 * Describes one slot in a card layout: which card, its size, a mapping id and resource key, and a
 * position and priority, all under layoutPositionId. Clone copies shallowly, and there are no
 * equality overrides.
 */
using System;
using Dapper;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("ODIEquipmentCardLayoutPosition")]
    public class ODIEquipmentCardLayoutPosition : ICloneable
    {
        public int layoutPositionId { get; set; }
        public int cardId { get; set; }
        public int cardSize { get; set; }
        public string mappingId { get; set; }
        public string resourceKey { get; set; }
        public int position { get; set; }
        public int priority { get; set; }

        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
