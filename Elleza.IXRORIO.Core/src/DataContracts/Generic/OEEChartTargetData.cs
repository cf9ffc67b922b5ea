/*
 * Data for an OEE chart with actual and target entries for availability, performance, quality and
 * OEE, plus an x-axis name and shift names. Each actual metric has a color, a duration, a series
 * name and a y value. Each target has the same members except the series name.
 */
using System;

namespace  Elleza.IXRORIO.Core.DataContracts.Generic
{
  [Serializable]
  public class OEEChartTargetData
  {
    public int ActualAvailabilityColor { get; set; }

    public double ActualAvailabilityDuration { get; set; }

    public string ActualAvailabilityYSeries { get; set; }

		public double ActualAvailabilityYValue { get; set; }

		public int ActualPerformanceColor { get; set; }

    public double ActualPerformanceDuration { get; set; }

		public string ActualPerformanceYSeries { get; set; }

		public double ActualPerformanceYValue { get; set; }

		public int ActualQualityColor { get; set; }

    public double ActualQualityDuration { get; set; }

		public string ActualQualityYSeries { get; set; }

		public double ActualQualityYValue { get; set; }

		public int ActualOEEColor { get; set; }

    public double ActualOEEDuration { get; set; }

		public string ActualOEEYSeries { get; set; }

		public double ActualOEEYValue { get; set; }

		/// <summary>
		/// One AxisXName serves all eight actual and target entries in the object.
		/// </summary>
		public string AxisXName { get; set; }

		/// <summary>
		/// Target entries have no YSeries member, so within this class they cannot name their own
		/// series.
		/// </summary>
		public int TargetAvailabilityColor { get; set; }

    public double TargetAvailabilityDuration { get; set; }

		public double TargetAvailabilityYValue { get; set; }
		
    public int TargetPerformanceColor { get; set; }

    public double TargetPerformanceDuration { get; set; }

		public double TargetPerformanceYValue { get; set; }

		public int TargetQualityColor { get; set; }

    public double TargetQualityDuration { get; set; }

		public double TargetQualityYValue { get; set; }

		public int TargetOEEColor { get; set; }

    public double TargetOEEDuration { get; set; }

		public double TargetOEEYValue { get; set; }

    public string ShiftNames {get;set;} 
	}
}
