/*
 * One report row for an equipment status: type, description, duration and percentage, plus four
 * parallel groups for cycle time and for unknown, planned and unplanned downtime. Each group has a
 * numeric duration, two preformatted display strings and a percent. The class carries no
 * serialization attributes.
 */
namespace  Elleza.IXRORIO.Core.DataContracts.Generic
{
  public class EquipmentReportData
  {
    public string name { get; set; }

    public int equipmentStatusTypeId { get; set; }

    public string equipmentStatusDescription { get; set; }

    public double duration { get; set; }

    public string durationDisplay { get; set; }

    public decimal percentage { get; set; }

    public bool IsGeneralStatus { get; set; }

    /// <summary>
    /// Durations are double and percents are decimal, so arithmetic that mixes them needs an
    /// explicit conversion.
    /// </summary>
    public double cycleDuration { get; set; }

    public string cycleDurationDisplay { get; set; }

    public string cycleDurationTotalDisplay { get; set; }

    public decimal cyclePercent { get; set; }

    public double unknownDowntimeDuration { get; set; }

    public string unknownDowntimeDurationDisplay { get; set; }

    public string unknownDowntimeDurationTotalDisplay { get; set; }

    public decimal unknownDowntimePercent { get; set; }

    public double plannedDowntimeDuration { get; set; }

    public string plannedDowntimeDurationDisplay { get; set; }

    public string plannedDowntimeDurationTotalDisplay { get; set; }

    public decimal plannedDowntimePercent { get; set; }

    public double unplannedDowntimeDuration { get; set; }

    public string unplannedDowntimeDurationDisplay { get; set; }

    public string unplannedDowntimeDurationTotalDisplay { get; set; }

    public decimal unplannedDowntimePercent { get; set; }

    public decimal cumulative { get; set; }
  }
}
