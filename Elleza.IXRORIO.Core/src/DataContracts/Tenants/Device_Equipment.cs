/*
 * Links one device, identified by DeviceId, DXServiceId and MACAddress, to one EquipmentId, with
 * an Ordinal position and a StatusId.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class Device_Equipment
    {	
		public int DeviceEquipmentId { get; set; }
		public int DeviceId { get; set; }
		public int DXServiceId { get; set; }
		public string MACAddress { get; set; }
		public int EquipmentId { get; set; }
		public int Ordinal { get; set; }
		public byte StatusId { get; set; }

    }	
}
