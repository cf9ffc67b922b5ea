/*
 * Data contract for one part cycle on an equipment, starting at startDateTime, with part, good,
 * scrap and reject counts and several durations. Each duration and per-part time comes as a
 * decimal plus a separate display string. The two are independent properties, so changing one does
 * not update the other.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract]
    public class PartCycleTimeData
    {
        [DataMember] public DateTimeOffset startDateTime { get; set; }
        [DataMember] public decimal duration { get; set; }
        [DataMember] public string durationDisplay { get; set; }
        [DataMember] public string partNumber { get; set; }
        [DataMember] public string equipmentName { get; set; }
        [DataMember] public string equipmentDescription { get; set; }
        [DataMember] public int partCount { get; set; }
        [DataMember] public int goodPartCount { get; set; }
        [DataMember] public int scrapPartCount { get; set; }
        [DataMember] public int rejectPartCount { get; set; }
        [DataMember] public decimal cycleTimeDuration { get; set; }
        [DataMember] public string cycleTimeDurationDisplay { get; set; }
        [DataMember] public decimal cycleTime { get; set; }
        [DataMember] public decimal operationTime { get; set; }
        [DataMember] public decimal timePerPart { get; set; }
        [DataMember] public string timePerPartDisplay { get; set; }
        /// <summary>
        /// Stored exactly as given; this class does not calculate it from cycleTime, operationTime
        /// or timePerPart.
        /// </summary>
        [DataMember] public decimal percentageOfIdealTime { get; set; }
        [DataMember] public int shiftId { get; set; }
    }
}
