/*
 * Records one program number event for data contract serialization: the program, the equipment,
 * part number, work order and user with it, a timestamp and a status string.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
    [DataContract]
    public class ProgramNumberEventAPI
    {
        [DataMember]
        public string ProgramNumber { get; set; }

        [DataMember]
        public string EquipmentName { get; set; }

        [DataMember]
        public string PartNumber { get; set; }

        [DataMember]
        public string WorkOrderNumber { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public DateTimeOffset TimeStamp { get; set; }

        [DataMember]
        public string Status { get; set; }

    }
}
