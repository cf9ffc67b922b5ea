/*
 * Totals the good and scrap parts of one work order operation within one shift's start and stop
 * window, with a list of count series for that period.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [DataContract]
    public class WorkOrderPartCountPerPeriodData : ICloneable
    {
        [DataMember]
        public int WorkOrderId { get; set; }

        [DataMember]
        public int WorkOrderOperationId { get; set; }

        [DataMember]
        public int PartNumberId { get; set; }

        [DataMember]
        public int EquipmentId { get; set; }

        [DataMember]
        public int ShiftId { get; set; }

        [DataMember]
        public DateTimeOffset StartTime { get; set; }

        [DataMember]
        public DateTimeOffset StopTime { get; set; }

        [DataMember]
        public int TotalGoodParts { get; set; }

        [DataMember]
        public int TotalScrapParts { get; set; }

        [DataMember]
        public List<WorkOrderPartCountSeries> WorkOrderPartCountSeriesPerPeriodData { get; set; }
        
        /// <summary>
        /// A shallow copy: the clone shares the same WorkOrderPartCountSeriesPerPeriodData list, so
        /// adding to it or removing from it through one object shows in the other.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
