/*
 * Alarm-chart options that the data contract serializer writes and reads in the given DataMember
 * order, and that can be cloned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class ChartConfigAlarmOptionsSettings : ICloneable
    {
        [DataMember(Order = 1)]
        public int ChartType { get; set; }

        [DataMember(Order = 2)]
        public List<string> AlarmTypes { get; set; }

        [DataMember(Order = 3)]
        public int CumulativeId { get; set; }

        [DataMember(Order = 4)]
        public int CutOffId { get; set; }

        [DataMember(Order = 5)]
        public decimal CutOffPercentage { get; set; }


        /// <summary>
        /// The copy is shallow: clone and original share one AlarmTypes list, so adding to it
        /// through either shows in both unless a new list is assigned.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
