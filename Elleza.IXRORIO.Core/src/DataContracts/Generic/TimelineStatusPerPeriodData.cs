/*
 * Holds one status entry on a period timeline: status id, description, color, start time as text,
 * and duration.
 */
using System;
using System.Runtime.Serialization;
 
namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract]
    public class TimelineStatusPerPeriodData 
    {
        [DataMember]
        public int equipmentStatusId { get; set; }
        [DataMember]
        public string equipmentStatusDescription { get; set; }
        [DataMember]
        public int equipmentStatusColor { get; set; }
        [DataMember]
        public string startTime { get; set; }
        [DataMember]
        public double duration { get; set; }

        /// <summary>
        /// MemberwiseClone is enough here because every field is an int, a double or an immutable
        /// string, so the copy shares nothing that can change.
        /// </summary>
        public TimelineStatusPerPeriodData Clone()
        {
            return (TimelineStatusPerPeriodData)MemberwiseClone();
        }

    }
}
