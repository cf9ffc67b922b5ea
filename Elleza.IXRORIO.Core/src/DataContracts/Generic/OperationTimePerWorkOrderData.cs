/*
 * Reports one work order operation run on one piece of equipment between a start and a stop time,
 * with good and scrap counts, its equipment status entries and a shift id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable, DataContract]
    public class OperationTimePerWorkOrderData
    {
        [DataMember]
        public string WorkOrderNumber { get; set; }
        [DataMember]
        public string Operation { get; set; }

        /// <summary>
        /// Data members take the property name as written, so these lower-case names are the
        /// serialized member names, and renaming one changes the contract.
        /// </summary>
        [DataMember]
        public String partNumber { get; set; }

        [DataMember]
        public int equipmentId { get; set; }
        [DataMember]
        public string equipmentName { get; set; }
        [DataMember]
        public string equipmentDescription { get; set; }

        [DataMember]
        public DateTimeOffset startDateTime { get; set; }

        [DataMember]
        public DateTimeOffset stopDateTime { get; set; }

        [DataMember]
        public int goodPartCount { get; set; }
        [DataMember]
        public int scrapPartCount { get; set; }

        /// <summary>
        /// No constructor sets it, so it stays null unless a caller assigns a list.
        /// </summary>
        [DataMember]
        public List<EquipmentStatusData> equipmentStatusData { get; set; }

        [DataMember]
        public int ShiftId { get; set; }
    }
}
