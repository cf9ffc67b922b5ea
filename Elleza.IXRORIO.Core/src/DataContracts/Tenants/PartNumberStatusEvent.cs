/*
 * Records a part number change on an equipment. It holds both history ids and plain ids for the
 * equipment, part number and user.
 */
using System;
using Elleza.IXRORIO.Core;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class PartNumberStatusEvent : ADxEvent
    {
        public Int32 partNumberStatusEventID { get; set; }

        public Int32 partNumberHistID { get; set; }

        public string partNumber { get; set; }

        public Int32 equipmentHistId { get; set; }

        public byte StatusAction { get; set; }

        public int? userHistId { get; set; }

        public int EquipmentId { get; set; }
        public int PartNumberId { get; set; }
        public int UserId { get; set; }
        public int StatusId { get; set; }

        /// <summary>
        /// Always returns PartNumberStatusEvent, so consumers of ADxEvent can tell this event
        /// apart.
        /// </summary>
        public override DxEventType EventType
        {
            get
            {
                return DxEventType.PartNumberStatusEvent;
            }
        }
    }
}
