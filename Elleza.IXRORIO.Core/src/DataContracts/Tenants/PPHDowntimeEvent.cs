/*
 * ADxEvent recording a status action byte and a PPHDowntimeEventAction for an equipment and
 * equipment status; EventType is DxEventType.PPHDowntimeEvent.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class PPHDowntimeEvent : ADxEvent
	{
		public int PPHDowntimeEventId { get; set; }
		public int EquipmentId { get; set; }
		public int EquipmentStatusId { get; set; }
		public byte StatusAction { get; set; }
		public PPHDowntimeEventAction PPHDowntimeEventAction { get; set; }
		public override DxEventType EventType { get { return DxEventType.PPHDowntimeEvent; } }
	}
}
