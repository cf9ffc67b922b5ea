/*
 * Holds one shift hour entry tied to a shift and a weekday resource id, with optional start and
 * stop times.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class ShiftHour
    {
        public int ShiftHourId { get; set; }
        public int ShiftId { get; set; }
        public int WeekDay_rsId { get; set; }
        public DateTimeOffset? StartTime { get; set; }
        public DateTimeOffset? StopTime { get; set; }
    }
}
