/*
 * ADxEvent linking equipment, work order and user ids with the order number and an optional build
 * quantity; EventType is DxEventType.WorkOrderEvent.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class WorkOrderEvent : ADxEvent
	{
		public int EquipmentId { get; set; }		
		public int WorkOrderId { get; set; }		
		public string WorkOrderNumber { get; set; }
		public int? BuildQuantity { get; set; }	
		public int UserId { get; set; }		
		public override DxEventType EventType { get { return DxEventType.WorkOrderEvent; } }		
	}
}
