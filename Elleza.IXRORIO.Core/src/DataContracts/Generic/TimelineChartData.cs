/*
 * Holds one timeline segment for an equipment: status name, color and id, a start time as text, a
 * numeric duration, and the shift start, stop and names as strings.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class TimelineChartData
    {
        public string EquipmentName { get; set; }
        public string EquipmentDescription { get; set; }
        public int EquipmentStatusColor { get; set; }
        public int EquipmentStatusId { get; set; }
        public string EquipmentStatusName { get; set; }
        public string StartTime { get; set; }
        public double Duration { get; set; }
        public string ShiftStartDateTime { get; set; }
        public string ShiftStopDateTime { get; set; }
        public string ShiftNames { get; set; }

    }
}
