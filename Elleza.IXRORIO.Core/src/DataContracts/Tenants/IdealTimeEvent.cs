/*
 * ADxEvent carrying an ideal time type name and numeric value for an equipment and part number;
 * EventType is DxEventType.IdealTimeEvent.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class IdealTimeEvent : ADxEvent
	{
		public int EquipmentId { get; set; }
		public string PartNumber { get; set; }
		public string IdealTimeType { get; set; }
		public double IdealTimeTypeValue { get; set; }
		public override DxEventType EventType { get { return DxEventType.IdealTimeEvent; } }
	}
}
