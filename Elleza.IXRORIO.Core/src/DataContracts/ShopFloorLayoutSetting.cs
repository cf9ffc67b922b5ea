/*
 * Holds a layout: background image bytes, the UIElementSetting items drawn on it, and a reset
 * interval of type, hours and an optional start time, serialized in Order 1 to 5.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts
{
	[DataContract(Namespace = "")]
	public class ShopFloorLayoutSetting
	{
		[DataMember(Order = 1)]
		public byte[] BackgroundImage { get; set; }

		[DataMember(Order = 2)]
		public List<UIElementSetting> ShopFloorLayoutItems { get; set; }

		[DataMember(Order = 3)]
		public ResetIntervalTypes ResetIntervalType { get; set; }

		[DataMember(Order = 4)]
		public int ResetIntervalHours { get; set; }

		[DataMember(Order = 5)]
		public System.DateTime? ResetIntervalStartTime { get; set; }
	}
}
