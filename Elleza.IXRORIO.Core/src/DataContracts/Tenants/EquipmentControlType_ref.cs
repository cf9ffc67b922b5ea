/*
 * A reference row naming one control type under an EquipmentMakeId, with a DXSource string and a
 * Status byte.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class EquipmentControlType_ref
    {
		public int EquipmentControlTypeId { get; set; }
		public int EquipmentMakeId { get; set; }
		public string EquipmentControlTypeName { get; set; }
		public string DXSource { get; set; }
		public byte Status { get; set; }
    }
}
