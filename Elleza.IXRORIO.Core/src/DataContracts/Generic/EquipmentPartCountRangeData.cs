/*
 * Plain record naming one equipment item, a client time zone id, a start and stop instant, and the
 * part number, work order and work order operation in force, each as an id paired with its text.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class EquipmentPartCountRangeData
    {
        public int EquipmentId { get; set; }

        public string ClientTimeZoneId { get; set; }

        public DateTimeOffset StartDateTime { get; set; }

        public DateTimeOffset StopDateTime { get; set; }
        public int PartNumberId { get; set; }
        public string PartNumber { get; set; }
        public string PartDescription { get; set; }
        public int WorkOrderId { get; set; }
        public string WorkOrderNumber { get; set; }
        public int WorkOrderOperationId { get; set; }
        public string WorkOrderOperation { get; set; }
    }
}
