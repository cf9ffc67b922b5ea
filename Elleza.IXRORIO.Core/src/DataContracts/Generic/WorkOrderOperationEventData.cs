/*
 * Serializable flat record of one work order operation event. It joins history ids with current
 * ids, names, status, counts and duration, plus a list of EquipmentStatusData that stays null
 * until assigned. Two read-only properties are derived from WorkOrderOperationEventId rather than
 * stored.
 */
using System;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class WorkOrderOperationEventData
    {
        public int WorkOrderOperationEventId { get; set; }
        public int WorkOrderOperationHistId { get; set; }
        public int WorkOrderHistId { get; set; }
        public int EquipmentHistId { get; set; }
        public int PartNumberHistId { get; set; }
        public DateTimeOffset TimeStamp { get; set; }
        public int? GoodParts { get; set; }
        public int? ScrapParts { get; set; }
        public byte StatusAction { get; set; }
        public int UserHistId { get; set; }
        public int WorkOrderOperationId { get; set; }
        public string WorkOrderOperation { get; set; }
        public int WorkOrderId { get; set; }
        public string WorkOrderNumber { get; set; }
        public int EquipmentId { get; set; }
        public int PartNumberId { get; set; }
        public Guid ClientGUID { get; set; }
        public byte StatusId { get; set; }
        public string Status { get; set; }
        public string StatusResourceKey { get; set; }
        public string EquipmentName { get; set; }
        public string PartNumber { get; set; }
        public byte EventOrder { get; set; }
        public double Duration { get; set; }
        public int? GoodPartsConfirmed { get; set; }
        public int? ScrapPartsConfirmed { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// True exactly when the id is zero, which is also the value of a new instance with no id
        /// assigned.
        /// </summary>
        public bool IsNotEventAssignment { get => WorkOrderOperationEventId == 0; }
        /// <summary>
        /// Yields a bullet for rows with a zero event id and an empty string otherwise. It has no
        /// setter and changes whenever the id does.
        /// </summary>
        public string WOEventSymbol { get => IsNotEventAssignment ? "•" : ""; }
        public List<EquipmentStatusData> EquipmentStatusData { get; set; }
    }
}
