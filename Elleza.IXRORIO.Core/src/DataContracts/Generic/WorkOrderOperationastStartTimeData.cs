/*
 * Holds the last start time of one work order operation, with its equipment, its part and its good
 * and scrap counts; the time may be null.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class WorkOrderOperationastStartTimeData
    {
        public int WorkOrderId { get; set; }
        public int WorkOrderOperationId { get; set; }
        
        public int EquipmentId { get; set; }
        public int PartNumberId { get; set; }
        public DateTimeOffset? LastStartTime { get; set; }
        public int GoodParts { get; set; }
        public int ScrapParts { get; set; }
        
    }
}
