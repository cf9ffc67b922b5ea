/*
 * Holds one display row of shift hour and break times, keeping each time both as a nullable
 * DateTimeOffset and as a separate string.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class ShiftsData
    {
        public string PlantName { get; set; }
        public string ShiftGroupName { get; set; }
        public string ShiftName { get; set; }
        public int WeekDay_rsId { get; set; }
        public string WeekDay { get; set; }
        public string ShiftBreakName { get; set; }
        /// <summary>
        /// Because these times are nullable, a row can lack a shift hour or a break. The matching
        /// string properties are set independently and are not derived from these values here.
        /// </summary>
        public DateTimeOffset? ShiftHourStartTime { get; set; }
        public DateTimeOffset? ShiftHourStopTime { get; set; }
        public DateTimeOffset? ShiftBreakStartTime { get; set; }
        public DateTimeOffset? ShiftBreakStopTime { get; set; }
        public string StartTimeShiftHour { get; set; }
        public string StopTimeShiftHour { get; set; }
        public string StartTimeShiftBreak { get; set; }
        public string StopTimeShiftBreak { get; set; }
        public int Order { get; set; }
    }

}
