/*
 * Records one part count event for data contract serialization: a numeric id, a type, an
 * identifier and a description, the timestamp and the quantity counted.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
    /// <summary>
    /// API data contract for part count status. 
    /// StartTime is in UTC.
    /// </summary>
    [DataContract]
    public class PartCountTimelineAPI
    {
        [DataMember]
        public int PartCountId { get; set; }

        [DataMember]
        public string PartCountType { get; set; }

        [DataMember]
        public string PartCountIdentifier { get; set; }

        [DataMember]
        public string PartCountDescription { get; set; }

        [DataMember]
        public DateTimeOffset TimeStamp { get; set; }

        /// <summary>
        /// PartNumberTimelineAPI nests a list of these under each part number run.
        /// </summary>
        [DataMember]
        public int Quantity { get; set; }
    }
}
