/*
 * ADxEvent carrying work order number, description, part number and status for an equipment,
 * together with one operation name and its status byte; EventType is
 * DxEventType.WorkOrderDataEvent.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class WorkOrderDataEvent : ADxEvent
	{
		public int EquipmentId { get; set; }		
		public string WorkOrderNumber { get; set; }		
		public string WorkOrderDescription { get; set; }		
		public string PartNumber { get; set; }		
		public byte StatusId { get; set; }		
		public string WorkOrderOperation { get; set; }		
		public byte WorkOrderOperationStatusId { get; set; }		
		public override DxEventType EventType { get { return DxEventType.WorkOrderDataEvent; } }
	}
}
