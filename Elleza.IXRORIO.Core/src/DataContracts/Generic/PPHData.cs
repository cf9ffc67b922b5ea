/*
 * Data-contract record for one parts-per-hour row: equipment, part and shift names, a start and
 * stop time, good, scrap and reject counts, plan and actual rates, and setup, cycle and operation
 * times. Every property is a DataMember, so all of them serialize. TimeStamp is kept as text while
 * the period bounds are DateTimeOffset.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract]
    public class PPHData
    {
        [DataMember]
        public string EquipmentDescription { get; set; }
        [DataMember]
        public string PartNumber { get; set; }
        [DataMember]
        public string TimeStamp { get; set; }
        [DataMember]
        public DateTimeOffset PartPerPeriodStartDate { get; set; }
        [DataMember]
        public DateTimeOffset PartPerPeriodStopDate { get; set; }
        /// <summary>
        /// The rates are nullable doubles but PPHPlan is a nullable int, and nothing here derives
        /// PPHPct from the other values.
        /// </summary>
        [DataMember]
        public double? PPH { get; set; }
        [DataMember]
        public int? PPHPlan { get; set; }
        [DataMember]
        public double? PPHActual { get; set; }
        [DataMember]
        public double? PPHPct { get; set; }
        [DataMember]
        public int GoodQuantity { get; set; }
        [DataMember]
        public int ScrapQuantity { get; set; }
        [DataMember]
        public int RejectQuantity { get; set; }
        [DataMember]
        public string ShiftName { get; set; }
        [DataMember]
        public decimal? SetupTime { get; set; }
        [DataMember]
        public decimal? CycleTime { get; set; }
        [DataMember]
        public decimal? OperationTime { get; set; }
        [DataMember]
        public string DisplayAs { get; set; }
    }
}
