/*
 * An option type id with a resource key, rather than literal text, for its name.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class EquipmentOptionType
	{
		public int EquipmentOptionTypeId { get; set; }

		public string EquipmentOptionTypeName_ResourceKey { get; set; }
	}
}
