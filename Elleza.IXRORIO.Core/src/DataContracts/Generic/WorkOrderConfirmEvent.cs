/*
 * Defines the work order confirmation integration event, which reports its type by enum name and
 * carries good and scrap part counts that start at zero.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class WorkOrderConfirmEvent: AWorkOrderIntegrationEvent
    {
        public override string Type
        {
            get
            {
                // Returns the enum member's name as text.
                return IntegrationEventType.WorkOrderConfirmEvent.ToString();
            }
        }
        public int GoodParts { get; set; }
        public int ScrapParts { get; set; }

        public WorkOrderConfirmEvent() : base()
        {
            EventDetail = null;
            GoodParts = 0;
            ScrapParts = 0;
        }
        /// <summary>
        /// The base parameterless constructor still runs implicitly; this one also stores the
        /// confirm event type's enum name in EventType.
        /// </summary>
        public WorkOrderConfirmEvent(WorkOrderConfirmEventType p_enumWorkOrderConfirmEventType)
        {
            EventType = p_enumWorkOrderConfirmEventType.ToString();
            EventDetail = null;
            GoodParts = 0;
            ScrapParts = 0;
            
        }
    }
}
