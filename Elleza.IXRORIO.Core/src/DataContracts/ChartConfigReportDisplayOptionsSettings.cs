/*
 * Report display choices for shift and equipment display type, duration format and basis, day
 * start and grouping; serialized in Order sequence and cloneable.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class ChartConfigReportDisplayOptionsSettings : ICloneable
    {
        [DataMember(Order = 1)]
        public string ShiftDisplayType { get; set; }

        [DataMember(Order = 2)]
        public string EquipmentDisplayType { get; set; }

        [DataMember(Order = 3)]
        public int DurationDisplayFormat { get; set; }

        [DataMember(Order = 4)]
        public int DurationDisplayBy { get; set; }

        /// <summary>
        /// The day start is free text, and its format is not checked here.
        /// </summary>
        [DataMember(Order = 5)]
        public string StartMyDayAt { get; set; }

        [DataMember(Order = 6)]
        public int DisplayGrouping { get; set; }

        /// <summary>
        /// Only ints and strings, so the shallow copy is independent of the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
