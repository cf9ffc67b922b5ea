/*
 * Abstract base for work order integration events, holding the work order, operation, part,
 * equipment and user fields plus overridable event time, type and detail.
 */
using System;


namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public abstract class AWorkOrderIntegrationEvent : IIntegrationEvent
    {
        /// <summary>
        /// Each concrete subclass must supply this value, and it has no setter.
        /// </summary>
        public abstract String Type { get; }

        public string WorkOrderNumber { get; set; }
        public string Operation { get; set; }
        public string PartNumber { get; set; }
        public string EquipmentName { get; set; }
        public string UserName { get; set; }

        public virtual DateTimeOffset EventTime { get; set; }
        public virtual string EventType { get; set; }
        public virtual string EventDetail { get; set; }
    }
}
