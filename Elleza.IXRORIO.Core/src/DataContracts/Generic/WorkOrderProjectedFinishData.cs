/*
 * Data-contract record naming equipment, part, work order and operation, with a nullable projected
 * finish time. Every member is a DataMember.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [DataContract]
    public class WorkOrderProjectedFinishData
    {
        [DataMember]
        public int EquipmentId { get; set; }
        [DataMember]
        public string PartNumber { get; set; }
        [DataMember]
        public string WorkOrderNumber { get; set; }
        [DataMember]
        public string Operation { get; set; }
        [DataMember]
        public DateTimeOffset? ProjectedFinishTime { get; set; }
    }
}
