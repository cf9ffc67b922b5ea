/*
 * Metric-trend options for cycle status, grouping, target utilization and moving-average settings,
 * serialized in Order sequence and cloneable.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class ChartConfigMetricTrendOptionsSettings : ICloneable
    {
        [DataMember(Order = 1)]
        public bool IsGeneralInCycle { get; set; }

        [DataMember(Order = 2)]
        public int CycleStatus { get; set; }

        [DataMember(Order = 3)]
        public int GroupBy { get; set; }

        [DataMember(Order = 4)]
        public int TargetUtilization { get; set; }

        [DataMember(Order = 5)]
        public int MovingAverage { get; set; }

        [DataMember(Order = 6)]
        public int MovingAverageSize { get; set; }


        /// <summary>
        /// Held as a string alongside the single CycleStatus int; nothing in this class keeps the
        /// two in step.
        /// </summary>
        [DataMember(Order = 7)]
        public string CycleStatusList { get; set; }


        /// <summary>
        /// Members are ints, bools and an immutable string, so the shallow copy shares no mutable
        /// state.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
