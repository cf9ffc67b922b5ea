/*
 * Metric-chart options: a chart type, three threshold levels held as bytes, a sort mode and an
 * exclusion percentage.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class ChartConfigMetricOptionsSettings : ICloneable
    {
        [DataMember(Order = 1)]
        public int ChartType { get; set; }

        /// <summary>
        /// Because these three levels are bytes, each holds only 0 to 255.
        /// </summary>
        [DataMember(Order = 2)]
        public byte OnTargetValue { get; set; }

        [DataMember(Order = 3)]
        public byte FirstLevelValue { get; set; }

        [DataMember(Order = 4)]
        public byte SecondLevelValue { get; set; }

        [DataMember(Order = 5)]
        public int SortBy { get; set; }

        [DataMember(Order = 6)]
        public int ExcludeGreaterThanPct { get; set; }

        /// <summary>
        /// Every member is a value type, so this shallow copy is fully independent of the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
