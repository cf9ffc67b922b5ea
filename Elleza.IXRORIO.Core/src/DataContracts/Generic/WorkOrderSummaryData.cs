/*
 * Data-contract summary row for one work order operation on a piece of equipment. It holds setup
 * and operation durations as decimals, produced and confirmed good and scrap quantities, a status
 * id, shift names and a list of ScrapChartEvent.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract]
    public class WorkOrderSummaryData
    {
        [DataMember]
        public string WorkOrderNumber { get; set; }
        [DataMember]
        public string PartNumber { get; set; }
        [DataMember]
        public string Operation { get; set; }
        [DataMember]
        public string EquipmentName { get; set; }
        [DataMember]
        public decimal SetupDuration { get; set; }
        [DataMember]
        public decimal OperationDuration { get; set; }
        /// <summary>
        /// The quantities are nullable while the durations are not, so an unset duration serializes
        /// as zero.
        /// </summary>
        [DataMember]
        public int? GoodQty { get; set; }
        [DataMember]
        public int? ScrapQty { get; set; }
        [DataMember]
        public int? ConfirmGoodQty { get; set; }
        [DataMember]
        public int? ConfirmScrapQty { get; set; }
        [DataMember]
        public int StatusId { get; set; }
        [DataMember]
        public string ShiftNames { get; set; }
        [DataMember]
        public List<ScrapChartEvent> ScrapPartCountEvent { get; set; }
    }
}
