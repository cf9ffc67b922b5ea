/*
 * Summarizes utilization for one item across periods: id, name, equipment and shift text, average
 * colors and legend, average durations and a utilization target, plus the per-period
 * UtilizationData rows. Those rows give the detail behind the averages held at this level.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable()]
    [DataContract]
    public class UtilizationPerPeriodData
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string EquipmentDescription { get; set; }
        [DataMember]
        public string ShiftNames { get; set; }
        [DataMember]
        public int AverageUtilizationColor { get; set; }

        [DataMember]
        public string AverageUtilizationLegend { get; set; }

        [DataMember]
        public int AverageColor { get; set; }
        [DataMember]
        public double AverageDuration { get; set; }
        [DataMember]
        public double AverageTotalTime { get; set; }
        [DataMember]
        public double UtilizationTargetValue { get; set; }
        [DataMember]
        public int UtilizationTargetColor { get; set; }
        /// <summary>
        /// The property shares its element type's name, which C# allows, and the list is null until
        /// assigned.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<UtilizationData> UtilizationData { get; set; }
    }
}
