/*
 * Part-count ADxEvent that names equipment and part number by both current id and history id.
 * User, count, quantity, shift and status are nullable, while equipmentHistId, PartNumberId and
 * EquipmentId are plain ints. EventType is DxEventType.PartCountEvent.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class PartCountEvent: ADxEvent
	{
		public int partCountEventID { get; set; }
		public int? partNumberHistID { get; set; }
		public int equipmentHistId { get; set; }
		public int? userHistId { get; set; }
		public int? PartCountId { get; set; }
		public int? PartCountHistId { get; set; }
		public int? quantity { get; set; }
		public int? shiftId { get; set; }
		public byte? statusId { get; set; }
		public int PartNumberId { get; set; }
		public string PartNumber { get; set; }
		public int EquipmentId { get; set; }
		public int? UserId { get; set; }	
		public override DxEventType EventType { get { return DxEventType.PartCountEvent; } }
	}
}
