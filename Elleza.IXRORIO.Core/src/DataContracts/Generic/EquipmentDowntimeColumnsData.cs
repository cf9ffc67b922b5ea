/*
 * Carries one column of an equipment downtime table: a status and header label plus four metrics
 * (duration, percentage, cumulative, occurrence), each paired with a flag saying whether it is
 * shown. Duration is held twice, as text and as a Double. Every member is a plain DataMember, so
 * defaults such as 0 and false are still serialized.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class EquipmentDowntimeColumnsData
    {
        [DataMember]
        public int ColumnId { get; set; }

        [DataMember]
        public string StatusName { get; set; }

        [DataMember]
        public string HeaderName { get; set; }

        [DataMember]
        public string Duration { get; set; }

        [DataMember]
        public Double DurationValue { get; set; }

        [DataMember]
        public bool IsDurationVisible { get; set; }

        [DataMember]
        public decimal Percentage { get; set; }

        [DataMember]
        public bool IsPercentageVisible { get; set; }

        [DataMember]
        public decimal Cumulative { get; set; }

        [DataMember]
        public bool IsCumulativeVisible { get; set; }

        [DataMember]
        public int Occurrence { get; set; }

        [DataMember]
        public bool IsOccurrenceVisible { get; set; }


    }
}
