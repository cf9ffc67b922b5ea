/*
 * Describes one part number run on an equipment for data contract serialization: when it starts,
 * how long it lasts, its good and scrap part counts, the user, and a list of its part count
 * events.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
    /// <summary>
    /// API data contract.
    /// </summary>
    [DataContract]
    public class PartNumberTimelineAPI
    {
        [DataMember]
        public string EquipmentName { get; set; }

        [DataMember]
        public string PartNumber { get; set; }

        [DataMember]
        public DateTimeOffset StartTime { get; set; }

        [DataMember]
        public double Duration { get; set; }

        [DataMember]
        public int GoodPartCount { get; set; }

        [DataMember]
        public int ScrapPartCount { get; set; }

        [DataMember]
        public string UserName { get; set; }

        /// <summary>
        /// Each entry is a PartCountTimelineAPI with its own id, type, timestamp and quantity.
        /// </summary>
        [DataMember]
        public List<PartCountTimelineAPI> PartCountEvent { get; set; }
    }
}
