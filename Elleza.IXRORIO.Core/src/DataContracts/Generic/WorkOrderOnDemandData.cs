/*
 * Data-contract record for one equipment id and part number, holding a last confirmed time and
 * confirmed and new good and scrap counts. All members except EquipmentId and PartNumber are
 * nullable and serialize as null when unset.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract]
    public class WorkOrderOnDemandData
    {
        [DataMember]
        public int EquipmentId { get; set; }
        [DataMember]
        public string PartNumber { get; set; }
        [DataMember]
        public DateTimeOffset? LastConfirmedTime { get; set; }
        [DataMember]
        public int? GoodPartsConfirmed { get; set; }
        [DataMember]
        public int? GoodPartsNew { get; set; }
        [DataMember]
        public int? ScrapPartsConfirmed { get; set; }
        [DataMember]
        public int? ScrapPartsNew { get; set; }
    }
}
