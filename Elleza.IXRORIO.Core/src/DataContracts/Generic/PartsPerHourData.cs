/*
 * Serializable chart row for one x-axis point: target and actual y values with their colors as
 * ints, durations, total hours, shift names and parts-per-hour figures.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class PartsPerHourData
    {
        public int EquipmentId { get; set; }
        public string AxisXName { get; set; }
        public double TargetYValue { get; set; }
        public double ActualYValue { get; set; }
        public string ActualYSeries { get; set; }
        public int TargetColor { get; set; }
        public int ActualColor { get; set; }
        public double CycleDuration { get; set; }
        public double TargetDuration { get; set; }
        public double TotalHours { get; set; }
        public string ShiftNames { get; set; }
        /// <summary>
        /// Unlike the y values, these rate fields are nullable and stay null unless set.
        /// </summary>
        public double? PPH { get; set; }
        public int? PPHPlan { get; set; }
        public double? PPHPct { get; set; }
        public int? IdealSetupTime { get; set; }
        public string DisplayAs { get; set; }
    }
}
