/*
 * Has the same link shape as Device_Equipment but points to an EquipmentGroupId instead of a
 * single equipment, with an Ordinal and a StatusId.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class Device_EquipmentGroup
	{
		public int DeviceEquipmentGroupId { get; set; }
		public int DeviceId { get; set; }
		public int DXServiceId { get; set; }
		public string MACAddress { get; set; }
		public int EquipmentGroupId { get; set; }
		public int Ordinal { get; set; }
		public byte StatusId { get; set; }
	}
}
