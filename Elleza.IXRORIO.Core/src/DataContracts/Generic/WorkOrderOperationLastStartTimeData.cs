/*
 * Holds the start, last confirmed start, stop and finish times of one work order operation with
 * its good and scrap counts; each time is nullable, so an unset time stays null.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class WorkOrderOperationLastStartTimeData
    {
        public int WorkOrderId { get; set; }
        public int WorkOrderOperationId { get; set; }

        public int EquipmentId { get; set; }
        public int PartNumberId { get; set; }
        public DateTimeOffset? StartDateTime { get; set; }
        public DateTimeOffset? LastConfirmedStartTime { get; set; }
        public DateTimeOffset? StopDateTime { get; set; }
        public DateTimeOffset? FinishTime { get; set; }
        public int GoodParts { get; set; }
        public int ScrapParts { get; set; }
    }
}
