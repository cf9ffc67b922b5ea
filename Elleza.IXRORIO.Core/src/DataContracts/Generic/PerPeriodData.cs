/*
 * Describes one period of a shift: its start, stop and total hours, the part's ideal setup, cycle
 * and operation times, the plant and its time zone id, and the work order operation's actual setup
 * time with good and scrap part counts.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable, DataContract]
    public class PerPeriodData
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int PeriodId { get; set; }

        [DataMember]
        public int ShiftId { get; set; }

        [DataMember]
        public string ShiftName { get; set; }

        [DataMember]
        public DateTimeOffset StartTime { get; set; }

        [DataMember]
        public DateTimeOffset StopTime { get; set; }

        /// <summary>
        /// Stored as given; nothing here derives it from StartTime and StopTime.
        /// </summary>
        [DataMember]
        public double TotalHours { get; set; }

        [DataMember]
        public int PartNumberId { get; set; }

        /// <summary>
        /// Null means no value is set, which is distinct from zero.
        /// </summary>
        [DataMember]
        public decimal? SetupTime { get; set; }

        [DataMember]
        public decimal? CycleTime { get; set; }

        [DataMember]
        public decimal? OperationTime { get; set; }

        [DataMember]
        public int PlantId { get; set; }

        [DataMember]
        public string TimeZoneId { get; set; }

        [DataMember]
        public int WorkOrderOperationId { get; set; }

        [DataMember]
        public decimal? ActualSetupTime { get; set; }

        [DataMember]
        public int GoodParts { get; set; }

        [DataMember]
        public int ScrapParts { get; set; }
    }
}
