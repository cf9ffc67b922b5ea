/*
 * Data contract that summarises one part number's run on one equipment between a start time and a
 * stop time. It carries good and scrap counts, setup, cycle and operation times, display colors,
 * and nested lists of status, scrap and part count events. Every property has [DataMember], so
 * DataContractSerializer writes all of them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract]
    public class OperationTimePerPartNumberData
    {
        [DataMember] public string partNumber { get; set; }
        [DataMember] public int equipmentId { get; set; }
        [DataMember] public string equipmentName { get; set; }
        [DataMember] public string equipmentDescription { get; set; }
        [DataMember] public DateTimeOffset startDateTime { get; set; }
        [DataMember] public DateTimeOffset stopDateTime { get; set; }
        [DataMember] public int goodPartCount { get; set; }
        [DataMember] public int scrapPartCount { get; set; }
        /// <summary>
        /// Each nested list is null until assigned, so readers have to check for null before
        /// enumerating it.
        /// </summary>
        [DataMember] public List<EquipmentStatusData> equipmentStatusData { get; set; }
        /// <summary>
        /// These times are decimals, whereas OperationTimeData.Duration is a double.
        /// </summary>
        [DataMember] public decimal setupTime { get; set; }
        [DataMember] public decimal cycleTime { get; set; }
        [DataMember] public decimal operationTime { get; set; }
        [DataMember] public int ShiftId { get; set; }
        [DataMember] public int GoodCountColor { get; set; }
        [DataMember] public int ScrapCountColor { get; set; }
        [DataMember] public int RejectCountColor { get; set; }
        [DataMember] public List<ScrapChartEvent> scrapPartCountEvent { get; set; }
        [DataMember] public string UserName { get; set; }
        [DataMember] public List<PartCountEventData> PartCountEvent { get; set; }
    }
}
