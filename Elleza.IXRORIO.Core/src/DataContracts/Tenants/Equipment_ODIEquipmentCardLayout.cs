/*
 * Assigns a card layout, by CardId, to one equipment.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class Equipment_ODIEquipmentCardLayout
	{
		public int EquipmentID { get; set; }
		public int CardId { get; set; }
	}
}
