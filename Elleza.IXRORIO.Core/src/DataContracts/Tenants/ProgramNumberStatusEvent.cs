/*
 * An event for a program number's status on one equipment. It is keyed by history ids, with
 * optional part, work order and user history links and their display values.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class ProgramNumberStatusEvent : ADxEvent
	{
		public int ProgramNumberStatusEventId { get; set; }

		public int EquipmentHistId { get; set; }

		public int? PartNumberHistId { get; set; }

		public int? WorkOrderHistId { get; set; }

		public int? UserHistId { get; set; }

		public string ProgramNumber { get; set; }

		public byte StatusAction { get; set; }

		public int EquipmentId { get; set; }

		public string PartNumber { get; set; }

		public string EquipmentName { get; set; }

		public string WorkOrderNumber { get; set; }

		public int UserId { get; set; }

		/// <summary>
		/// Every instance reports DxEventType.ProgramNumberStatusEvent.
		/// </summary>
		public override DxEventType EventType
		{
			get { return DxEventType.ProgramNumberStatusEvent; }
		}
	}
}
