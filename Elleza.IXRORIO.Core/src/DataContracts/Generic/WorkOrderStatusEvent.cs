/*
 * A work order integration event whose Type is fixed to the name of
 * IntegrationEventType.WorkOrderStatus.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class WorkOrderStatusEvent : AWorkOrderIntegrationEvent
    {
        public override string Type => IntegrationEventType.WorkOrderStatus.ToString();

        public WorkOrderStatusEvent()
            : base()
        {
            // This runs after the base constructor, so EventDetail ends up null whatever the base
            // assigned.
            EventDetail = null;
        }

        public WorkOrderStatusEvent(WorkOrderStatusEventType p_enumWorkOrderStatusEventType)
            : base()
        {
            // EventType receives the enum member's name as text.
            EventType = p_enumWorkOrderStatusEventType.ToString();
            EventDetail = null;
        }
    }

}
