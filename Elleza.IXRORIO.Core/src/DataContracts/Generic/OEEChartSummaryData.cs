/*
 * One equipment's OEE chart summary: actual availability, performance, quality and OEE with their
 * targets, plus shift names. It repeats the leading members of EquipmentOEEData without the time
 * window or part data.
 */
using System;

namespace  Elleza.IXRORIO.Core.DataContracts.Generic
{
  [Serializable]
  public class OEEChartSummaryData
  {
    public int EquipmentId { get; set; }

    public string EquipmentName { get; set; }

    public double Availability { get; set; }

    public double AvailabilityTarget { get; set; }

    public double EfficiencyTarget { get; set; }

    public double Performance { get; set; }

    public double PerformanceTarget { get; set; }

    public double Quality { get; set; }

    public double QualityTarget { get; set; }

    public double OEE { get; set; }

    public double OEETarget { get; set; }

    public string ShiftNames { get; set; }
  }
}
