/*
 * ADxEvent for a work order operation that identifies equipment, part number, work order,
 * operation and user both by history ids and by current ids or names. It carries nullable
 * TotalGoodParts/GoodParts and TotalScrapParts/ScrapParts pairs, a status action, two status
 * bytes, an equipment status id and a part number status event id. EventType is
 * DxEventType.WorkOrderOperationEvent.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class WorkOrderOperationEvent: ADxEvent
	{
		public int WorkOrderOperationEventId { get; set; }
		public int WorkOrderOperationHistId { get; set; }
		public int WorkOrderHistId { get; set; }
		public int EquipmentHistId { get; set; }
		public int PartNumberHistId { get; set; }
		public int? TotalGoodParts { get; set; }
		public int? GoodParts { get; set; }
		public int? TotalScrapParts { get; set; }
		public int? ScrapParts { get; set; }
		public byte StatusAction { get; set; }
		public int UserHistId { get; set; }
		public byte StatusId { get; set; }
		public byte WorkOrderOperationStatusId { get; set; }
		public int EquipmentId { get; set; }
		public int PartNumberId { get; set; }
		public string PartNumber { get; set; }
		public int WorkOrderId { get; set; }
		public string WorkOrderNumber { get; set; }
		public int WorkOrderOperationId { get; set; }
		public string WorkOrderOperation { get; set; }
		public int UserId { get; set; }		
		public string EquipmentName { get; set; }
        public int EquipmentStatusId { get; set; }
        public int PartNumberStatusEventId { get; set; }
		public override DxEventType EventType { get { return DxEventType.WorkOrderOperationEvent; } }
	}
}
