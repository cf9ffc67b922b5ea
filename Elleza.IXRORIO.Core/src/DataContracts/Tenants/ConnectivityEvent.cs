/*
 * Connectivity event built on ADxEvent: it carries equipment history ids (the part number and work
 * order ones optional), raw connectivity type and status action bytes, a duration, colour and
 * status integers, and display names. EventType is fixed to DxEventType.ConnectivityEvent.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class ConnectivityEvent : ADxEvent
	{
		public int ConnectivityEventId { get; set; }
		public int EquipmentHistId { get; set; }
		public int? PartNumberHistId { get; set; }
		public int? WorkOrderHistId { get; set; }
		public byte ConnectivityType { get; set; }
		public byte StatusAction { get; set; }
		public double Duration { get; set; }
		public int ConnectivityColor { get; set; }
		public int EquipmentId { get; set; }
		public string PartNumber { get; set; }
		public string ShiftNames { get; set; }
		public string EquipmentName { get; set; }
		public string WorkOrderNumber { get; set; }
		public int ConnectivityStatus { get; set; }
		public override DxEventType EventType { get { return DxEventType.ConnectivityEvent; } }
	}
}
