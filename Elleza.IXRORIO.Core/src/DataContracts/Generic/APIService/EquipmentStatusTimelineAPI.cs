/*
 * Describes one segment of an equipment status timeline: the equipment, the status color,
 * description and notes, when the segment starts and how long it lasts, and the part number, work
 * order, operation and user recorded with it.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
    /// <summary>
    /// API data contract.
    /// </summary>
	public class EquipmentStatusTimelineAPI
    {
        public string EquipmentName { get; set; }

        public string EquipmentDescription { get; set; }

        public string EquipmentStatusColor { get; set; }

        public string EquipmentStatusDescription { get; set; }

        public DateTimeOffset StartTime { get; set; }

        public double Duration { get; set; }

        public string PartNumber { get; set; }

        public string WorkOrderNumber { get; set; }

        public string WorkOrderOperation { get; set; }

        public string EquipmentStatusNotes { get; set; }

        public string UserName { get; set; }
    }
}
