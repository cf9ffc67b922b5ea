using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	/// <summary>
	/// ConnectivityType and StatusAction are bytes, so their codes range 0 to 255.
	/// </summary>
	public class CurrentConnectivityEvent
	{
		public int EquipmentId { get; set; }
		public byte ConnectivityType { get; set; }
		public System.DateTimeOffset TimeStamp { get; set; }
		public byte StatusAction { get; set; }

		/// <summary>
		/// Numbered with ConnectivityType, which callers pass in: a connectivity loss is DCSOnly,
		/// an automation event PCOnly.
		/// </summary>
		public enum eConnectivityTypes
		{
			DCSOnly = 4,
			PCOnly = 5,
			Both = 6
		}

		public enum eStatusActions
		{
			disconnected = 0,
			connected = 1
		}
	}
}
