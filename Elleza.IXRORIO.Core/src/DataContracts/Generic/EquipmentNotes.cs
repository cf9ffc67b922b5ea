/*
 * An ADxEvent carrying an equipment id, whose EventType always reports DxEventType.EquipmentNotes.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class EquipmentNotes : ADxEvent
    {
        public int EquipmentId { get; set; }

        public override DxEventType EventType
        {
            get { return DxEventType.EquipmentNotes; }
        }
    }
}
