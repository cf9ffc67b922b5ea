/*
 * Carries the current state of one work order operation: the work order, operation, equipment and
 * part it ties together, confirmed good and scrap quantities, the user with first and last name, a
 * timestamp and a status.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable, DataContract]
    public class WorkOrderOpeationCurrentData
    {
        [DataMember]
        public int WorkorderId { get; set; }
        [DataMember]
        public string WorkOrderNumber { get; set; }
        [DataMember]
        public int WorkOrderOperationId { get; set; }
        [DataMember]
        public string Operation { get; set; }
        [DataMember]
        public int EquipmentId { get; set; }
        [DataMember]
        public string EquipmentName { get; set; }
        [DataMember]
        public int PartNumberId { get; set; }
        [DataMember]
        public string PartNumber { get; set; }
        [DataMember]
        public int ConfirmGoodQty { get; set; }
        [DataMember]
        public int ConfirmScrapQty { get; set; }
        [DataMember]
        public int UserId { get; set; }
        [DataMember]
        public string UserFirstName { get; set; }
        [DataMember]
        public string UserLastName { get; set; }
        [DataMember]
        public DateTimeOffset TimeStamp { get; set; }
        /// <summary>
        /// A byte id that is paired with StatusNameResourceKey.
        /// </summary>
        [DataMember]
        public byte StatusId { get; set; }
        [DataMember]
        public string StatusNameResourceKey { get; set; }

    }
}
