/*
 * Filters DCI data for one equipment item by a start time, a stop time and a main program number,
 * serialized as a data contract under these member names.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants.DCI
{
    [Serializable]
    [DataContract(Name = "DCIDataFilter")]
    public class DCIDataFilter
    {
        [DataMember(Name = "EquipmentId")]
        public int EquipmentId { get; set; }

        [DataMember(Name = "StartDateTime")]
        public DateTimeOffset StartDateTime { get; set; }

        [DataMember(Name = "StopDateTime")]
        public DateTimeOffset StopDateTime { get; set; }

        [DataMember(Name = "MainProgramNumber")]
        public string MainProgramNumber { get; set; }
    }
}
