/*
 * Carries one current-status grid row for a piece of equipment: job, part, expired tools, and
 * alarm and monitor states with their colors and durations. Everything is text except the two int
 * colors.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class TMACCurrentStatusGridData
    {
        public string equipment { get; set; }
        public string job { get; set; }
        public string partId { get; set; }
        public string expiredTools { get; set; }
        public string alarmState { get; set; }
        public string monitorState { get; set; }
        public int alarmStateColor { get; set; }
        public int monitorStateColor { get; set; }
        public string alarmDuration { get; set; }
        public string monitorDuration { get; set; }
    }
}
