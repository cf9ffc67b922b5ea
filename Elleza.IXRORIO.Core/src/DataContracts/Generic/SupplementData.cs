/*
 * Bundles supplementary report values: period bounds, shift name and latest shift time,
 * per-equipment averages and totals, utilization target figures, cycle-status name and color, and
 * grouping settings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    /// <summary>
    /// With DataContract present, DataContractSerializer writes only DataMember properties, and
    /// every property here is marked. Each is written under its exact name, so mixed casing such as
    /// startDateTime versus Report appears as-is on the wire, and renaming a property changes the
    /// serialized name.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SupplementData
    {
        [DataMember]
        public Int32 Report { get; set; }

        [DataMember]
        public DateTimeOffset startDateTime { get; set; }

        [DataMember]
        public DateTimeOffset stopDateTime { get; set; }

        [DataMember]
        public string shiftName { get; set; }

        /// <summary>
        /// Values are typed object, so DataContractSerializer must be able to resolve the runtime
        /// type of each stored value. Primitives such as int, double and string work without extra
        /// known types.
        /// </summary>
        [DataMember]
        public Dictionary<string, object> averageDurationPerEquipment { get; set; }

        [DataMember]
        public bool displayAverage { get; set; }

        [DataMember]
        public DateTimeOffset shiftMaxDateTime { get; set; }

        [DataMember]
        public int AverageColor { get; set; }

        [DataMember]
        public double AverageDuration { get; set; }

        [DataMember]
        public double AverageTotalTime { get; set; }

        [DataMember]
        public int UtilizationColor { get; set; }

        [DataMember]
        public double UtilizationTargetValue { get; set; }

        [DataMember]
        public int UtilizationTargetColor { get; set; }

        /// <summary>
        /// Per-equipment totals are stored as strings rather than numbers, unlike the object values
        /// of averageDurationPerEquipment.
        /// </summary>
        [DataMember]
        public Dictionary<string, string> totalDurationPerEquipment { get; set; }

        [DataMember]
        public Dictionary<string, string> totalPartsPerEquipment { get; set; }

        [DataMember]
        public int CycleStatusColor { get; set; }

        [DataMember]
        public string CycleStatusName { get; set; }

        [DataMember]
        public int EquipmentId { get; set; }

        [DataMember]
        public string EquipmentName { get; set; }

        [DataMember]
        public string GroupByPeriod { get; set; }

        [DataMember]
        public Int32 MetricSettingChartType { get; set; }
    }

}
