/*
 * Ideal operation time for a work order operation, equipment and part number as of ChangeDate; a
 * null IdealOperationTime means no value, unlike zero.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class IdealTimeWOOData
    {
        public int WorkOrderId { get; set; }
        public int WorkOrderOperationId { get; set; }
        public int EquipmentId { get; set; }
        public int PartNumberId { get; set; }
        public decimal? IdealOperationTime { get; set; }
        public DateTimeOffset ChangeDate { get; set; }
    }
}
