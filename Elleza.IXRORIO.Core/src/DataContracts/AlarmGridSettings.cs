/*
 * Holds an alarm grid's saved settings as a data contract with an empty XML namespace, so its
 * elements are written unqualified. The Order values fix the element sequence from 1 to 9, and
 * ResetIntervalStartTime is nullable, so it may be absent.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts
{
	[DataContract(Namespace = "")]
	public class AlarmGridSettings
	{
		[DataMember(Order = 1)]
		public int FilterGrouping { get; set; }

		[DataMember(Order = 2)]
		public List<EquipmentSettings> Equipments { get; set; }

		[DataMember(Order = 3)]
		public List<RTVGridColumns> RTVGridColumns { get; set; }

		[DataMember(Order = 4)]
		public double FontSize { get; set; }

		[DataMember(Order = 5)]
		public int ResetIntervalType { get; set; }

		[DataMember(Order = 6)]
		public int ResetIntervalHours { get; set; }

		[DataMember(Order = 7)]
		public System.DateTime? ResetIntervalStartTime { get; set; }

		[DataMember(Order = 8)]
		public bool IncludeAllEquipment { get; set; }

		[DataMember(Order = 9)]
		public int ChartValues { get; set; }
	}
}
