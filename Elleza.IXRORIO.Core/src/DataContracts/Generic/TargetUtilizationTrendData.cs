/*
 * Serializable trend point for one PerPeriodValue: cycle duration, utilization, optional average
 * and target values, shift names, and the period's start and stop times. Only AverageValue is
 * nullable.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class TargetUtilizationTrendData
    {
        public string PerPeriodValue { get; set; }
        public double CycleDuration { get; set; }
        // Utilization
        public double UtilizationValue { get; set; }
        // Average Utilization
        public double? AverageValue { get; set; }
        // Uilization Target                  
        public double TargetValue { get; set; }
        public string ShiftNames { get; set; }
        public DateTimeOffset StartDateTime { get; set; }
        public DateTimeOffset StopDateTime { get; set; }
    }
}
