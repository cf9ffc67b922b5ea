/*
 * Serializable record of one status event for a part number on an equipment. It carries the
 * action, time stamp, client GUID, status, event order and work order operation event id.
 * WOOIdealOperationTime is the only nullable numeric field, and the byte fields hold 0 to 255.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class PartNumberStatusEventData
    {
        public int PartNumberStatusEventId { get; set; }
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        public int PartNumberId { get; set; }
        public string PartNumber { get; set; }
        public byte StatusAction { get; set; }
        public DateTimeOffset TimeStamp { get; set; }
        public Guid ClientGUID { get; set; }
        public byte StatusId { get; set; }
        public decimal? WOOIdealOperationTime { get; set; }
        public int WorkOrderOperationEventId { get; set; }
        public byte EventOrder { get; set; }

        public string StatusResourceKey { get; set; }
    }
}
