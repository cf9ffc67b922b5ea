/*
 * Carries the current-data section of one equipment card; only EquipmentCardSection and
 * EquipmentCurrentDataJson are DataMember properties, so a data contract serializer writes just
 * those two and leaves out EquipmentId and EquipmentName.
 */
using System;
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.EquipmentCards
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class CurrentCardData : IEquipmentCardData
    {
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }

        [DataMember]
        public string EquipmentCardSection { get; set; }

        [DataMember]
        public EquipmentCurrentDataJSON EquipmentCurrentDataJson { get; set; }
    }
}
