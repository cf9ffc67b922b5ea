
/*
 * Data-contract record pairing an equipment id with an integer downtime total and an optional
 * status time, which serializes as null when unset.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract]
    public class PPHDowntimeSum
    {
        [DataMember]
        public int EquipmentId { get; set; }
        [DataMember]
        public int DowntimeSum { get; set; }        
        [DataMember]
        public DateTimeOffset? StatusTime { get; set; }

    }
}
