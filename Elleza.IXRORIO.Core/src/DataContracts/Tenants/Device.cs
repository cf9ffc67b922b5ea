/*
 * Describes a host device's network identity and its equipment links, and compares devices by that
 * identity rather than by DeviceId.
 */
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class Device
	{
		public int DeviceId { get; set; }
		public string DeviceDescription { get; set; }
		public string HostName { get; set; }
		public int DXServiceId { get; set; }
		public string IPAddress { get; set; }
		public string MACAddress { get; set; }
		public string Platform { get; set; }
		public string ODIVersion { get; set; }
		public System.DateTimeOffset UpdateTime { get; set; }
		public byte StatusId { get; set; }
		public int UserId { get; set; }
		public int EquipmentId { get; set; }
		public int EquipmentGroupId { get; set; }
		public int Ordinal { get; set; }

        public List<int> EquipmentIds { get; set; }
        public List<int> EquipmentGroupIds { get; set; }
        public string DXServiceHostName { get; set; }

        /// <summary>
        /// Two devices are equal when HostName, DXServiceId, IPAddress, MACAddress, Platform and
        /// ODIVersion all match. Every other property, DeviceId included, is ignored.
        /// </summary>
        public override bool Equals(object obj)
		{
			var o = obj as Device;

			return o != null &&
				this.HostName == o.HostName &&
				this.DXServiceId == o.DXServiceId &&
				this.IPAddress == o.IPAddress &&
				this.MACAddress == o.MACAddress &&
				this.Platform == o.Platform &&
				this.ODIVersion == o.ODIVersion;
		}

		/// <summary>
		/// XORs four of the six equality fields, with a null string giving 0, so equal devices
		/// always hash alike. Devices that differ only in Platform or ODIVersion get the same hash.
		/// </summary>
		public override int GetHashCode()
		{
			return (this.HostName?.GetHashCode() ?? 0) ^
				this.DXServiceId.GetHashCode() ^
				(this.IPAddress?.GetHashCode() ?? 0) ^
				(this.MACAddress?.GetHashCode() ?? 0);
		}
	}
}
