/*
 * Groups status entries under a description with a totalHours figure. totalHours is stored, not
 * computed from the entries, so the two can disagree.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract]
    public class TimelinePerPeriodGroupData
    {
        [DataMember]
        public string description { get; set; }
        [DataMember]
        public double totalHours { get; set; }
        [DataMember]
        public List<TimelineStatusPerPeriodData> timelineStatusData { get; set; }
    }
}
