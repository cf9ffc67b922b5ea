/*
 * A reference row for a model, tied to its make by EquipmentMakeId, with a Status byte.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class EquipmentModel_ref
    {	
		public int EquipmentModelId { get; set; }
		public int EquipmentMakeId { get; set; }
		public string EquipmentModelName { get; set; }
		public byte Status { get; set; }

    }	
}
