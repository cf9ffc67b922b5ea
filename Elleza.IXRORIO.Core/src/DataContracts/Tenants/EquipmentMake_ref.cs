/*
 * A reference row for an equipment make: an id, a name and a Status byte.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class EquipmentMake_ref
    {	
		public int EquipmentMakeId { get; set; }
		public string EquipmentMakeName { get; set; }
		public byte Status { get; set; }

	}	
}
