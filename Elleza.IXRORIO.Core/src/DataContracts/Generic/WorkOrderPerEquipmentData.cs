/*
 * Data-contract record mapping an equipment id to a work order's id and number; all three members
 * serialize.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract]
    public class WorkOrderPerEquipmentData
    {
        [DataMember]
        public int EquipmentId { get; set; }
        [DataMember]
        public int WorkOrderId { get; set; }
        [DataMember]
        public string WorkOrderNumber { get; set; }
    }
}
