/*
 * Serializable timeline header for one named item in a plant, with its time zone, part and work
 * order numbers. Its TimelineWebEventData list stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class TimelineWebData
    {
        public int PlantId { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string TimeZone { get; set; }
        public List<TimelineWebEventData> TimelineWebEventData { get; set; }
        public string PartNumber { get; set; }
        public string WorkOrderNumber { get; set; }
    }
}
