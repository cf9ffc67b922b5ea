/*
 * Describes one chart entry that compares target and actual values for an equipment or report
 * group within a shift period. It includes colors for each series, durations, total hours, a
 * period ordinal and title, and an error message field.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class TargetUtilizationData
    {
        public int EquipmentId { get; set; }
        public string AxisXName { get; set; }
        public double TargetYValue { get; set; }
        public double ActualYValue { get; set; }
        public String ActualYSeries { get; set; }
        public int TargetColor { get; set; }
        public int ActualColor { get; set; }
        public double CycleDuration { get; set; }
        public double TargetDuration { get; set; }
        public string ErrorMessage { get; set; }
        public double TotalHours { get; set; }
        public string ShiftNames { get; set; }
        public DateTimeOffset ShiftStartDate { get; set; }
        public DateTimeOffset ShiftStopDate { get; set; }
        public int PeriodOrdinal { get; set; }
        public string PeriodTitle { get; set; }
        public string ReportGroupName { get; set; }
        public Boolean IsUtilizatonExcludeFromAverage { get; set; }
    }
}
