/*
 * Describes one period's utilization figures: an id and title, two colors held as ints, a percent,
 * a target value and a duration.
 */
using System;
using System.Runtime.Serialization;


namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    /// <summary>
    /// Under data contract rules only the [DataMember] properties are written.
    /// </summary>
    [Serializable()]
    [DataContract]
    public class UtilizationData
    {
        [DataMember]
        public int PeriodId { get; set; }

        [DataMember]
        public string PeriodTitle { get; set; }

        [DataMember]
        public int BackgroundColor { get; set; }

        [DataMember]
        public int TargetColor { get; set; }

        [DataMember]
        public double Percent { get; set; }
        [DataMember]
        public double TargetValue { get; set; }
        [DataMember]
        public double Duration { get; set; }
    }
}
