/*
 * Flattens a work order, one of its operations and the part and equipment names into a single
 * serializable row.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class WorkOrderOperationData
    {                                  
        /// <summary>
        /// WorkOrderId through hasWOEvents describe the work order as a whole; WorkOrderOperationId
        /// through hasExternalIntegration describe the operation.
        /// </summary>
        public int WorkOrderId { get; set; }
        public string WorkOrderNumber { get; set; }
        public string WorkOrderDescription { get; set; }

        public int PartNumberId { get; set; }
        /// <summary>
        /// A plain DateTime with no offset, unlike the operation's times, which are DateTimeOffset
        /// values that keep their UTC offset.
        /// </summary>
        public DateTime woStartTime { get; set; }
        public DateTime? DueDate { get; set; }
        public int? BuildQuantity { get; set; }
        public byte woStatusId { get; set; }
        public string woStatusResourceKey { get; set; }
        /// <summary>
        /// Held as an int rather than a bool, as is hasExternalIntegration.
        /// </summary>
        public int hasWOEvents { get; set; }

        public int WorkOrderOperationId { get; set; }
        public int EquipmentId { get; set; }
        public string Operation { get; set; }
        public int PartCountPerCycle { get; set; }
        /// <summary>
        /// Nullable, so a missing count is distinct from zero.
        /// </summary>
        public int? GoodParts { get; set; }
        public int? ScrapParts { get; set; }
        public DateTimeOffset? wooStartTime { get; set; }
        public DateTimeOffset? wooCurrentStatusTime { get; set; }
        public DateTimeOffset? FinishTime { get; set; }
        public DateTimeOffset? LastConfirmedTime { get; set; }
        public DateTimeOffset? LastExternalUpdateTime { get; set; }
        public byte wooStatusId { get; set; }
        public string wooStatusResourceKey { get; set; }
        public int Ordinal { get; set; }
        /// <summary>
        /// Nullable, while its OperationTimeSourceId stays a plain int.
        /// </summary>
        public decimal? IdealOperationTime { get; set; }
        public int OperationTimeSourceId { get; set; }
        public int hasExternalIntegration { get; set; }


        /// <summary>
        /// Display text for the part and equipment whose ids appear above.
        /// </summary>
        public string PartNumber { get; set; }
        public string PartNumberDescription { get; set; }
        public string EquipmentName { get; set; }
        public string EquipmentDescription { get; set; }
    }
}
