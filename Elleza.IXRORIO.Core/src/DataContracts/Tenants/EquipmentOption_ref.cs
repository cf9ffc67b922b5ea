/*
 * A reference row for one option text, scoped by make, model and control type ids and classified
 * by EquipmentOptionTypeId.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class EquipmentOption_ref
    {	
		public int EquipmentOptionId { get; set; }
		public int EquipmentMakeId { get; set; }
		public int EquipmentModelId { get; set; }
		public int EquipmentControlTypeId { get; set; }
		public int EquipmentOptionTypeId { get; set; }
		public string Option { get; set; }
		public byte Status { get; set; }

	}	
}
