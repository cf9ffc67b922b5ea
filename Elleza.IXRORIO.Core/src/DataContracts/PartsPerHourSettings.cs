/*
 * Stores chart settings as a data contract with an empty namespace, in Order 1 to 7. It shares
 * FilterGrouping, Equipments, FontSize and IncludeAllEquipment with AlarmGridSettings and adds
 * metric options, a font-size type and a legend value.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts
{
	[DataContract(Namespace = "")]
	public class PartsPerHourSettings
	{
		[DataMember(Order = 1)]
		public int FilterGrouping { get; set; }

		[DataMember(Order = 2)]
		public List<EquipmentSettings> Equipments { get; set; }

		[DataMember(Order = 3)]
		public ChartConfigMetricOptionsSettings MetricOptionsSettings { get; set; }

		[DataMember(Order = 4)]
		public int FontSizeType { get; set; }

		[DataMember(Order = 5)]
		public double FontSize { get; set; }

		[DataMember(Order = 6)]
		public int ChartLegend { get; set; }

		[DataMember(Order = 7)]
		public bool IncludeAllEquipment { get; set; }
	}
}
