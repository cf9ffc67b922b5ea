/*
 * Describes one column of a date-range breakdown: an id and title, its start and stop bounds, and
 * its total hours, duration, percentage and part count.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
    public class DateRangeColumn
    {
        public int ColumnId { get; set; }

        public string ColumnTitle { get; set; }

        public DateTimeOffset StartTime { get; set; }

        public DateTimeOffset StopTime { get; set; }

        public double TotalHours { get; set; }

        public double Duration { get; set; }

        public double Percentage { get; set; }

        public int PartCount { get; set; }
    }
}
