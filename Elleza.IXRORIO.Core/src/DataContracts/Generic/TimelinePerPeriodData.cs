/*
 * Forms the top level of a three-level timeline result. Each entry is one item with id, name and
 * description, holding TimelinePerPeriodGroupData entries that in turn hold
 * TimelineStatusPerPeriodData entries.
 */
using System; 
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract]
    public class TimelinePerPeriodData
    {
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public string name { get; set; }
        [DataMember]
        public string equipmentDescription { get; set; }
        [DataMember]
        public List<TimelinePerPeriodGroupData> timelinePerPeriodGroupData { get; set; }
        [DataMember]
        public string shiftNames { get; set; }
    }
}
