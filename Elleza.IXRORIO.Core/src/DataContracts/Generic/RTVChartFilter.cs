/*
 * Carries the options a chart request can set, as plain auto-properties with no validation. These
 * cover grouping and status selections, time scale and interval settings, equipment, report group
 * and plant lists, OEE and sorting display choices, and AppUsage strings. The constructor stamps
 * the time zone and three date strings from the local clock, and Clone gives a shallow copy.
 */
using System;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class RTVChartFilter
    {
        public bool UseCache { get; set; }

        public string CurrentClientDateTime { get; set; }

        public string ClientTimeZoneId { get; set; }

        public int FilterGrouping { get; set; }

        public int DisplayGrouping { get; set; }

        /// <summary>
        /// None of the List properties, including this one, is created by the constructor, so each
        /// starts out null and readers must check for null before iterating.
        /// </summary>
        public List<int> EquipmentStatus { get; set; }

        public bool IncludeAllEquipment { get; set; }

        public bool UseDynamicallyMapping { get; set; }

        public int CycleStatus { get; set; }

        public bool AllCycleSpecificStatus { get; set; }

        public List<int> CycleSpecificStatusId { get; set; }

        public int PlannedDowntimeStatus { get; set; }

        public bool AllPlannedDowntimeSpecificStatus { get; set; }

        public List<int> PlannedDowntimeSpecificStatusId { get; set; }

        public int UnplannedDowntimeStatus { get; set; }

        public bool AllUnplannedDowntimeSpecificStatus { get; set; }

        public List<int> UnplannedDowntimeSpecificStatusId { get; set; }

        public bool IncludeAllEquipmentStatus { get; set; }

        public int UserDisplayOption { get; set; }

        public ChartSortingOptionsSettings ChartSortingOptionsSettings { get; set; }

        public int TimeScale { get; set; }

        public int ScaleLabel { get; set; }

        public int ChartLegend { get; set; }

        public int ResetIntervalType { get; set; }

        public int RollingIntervalHours { get; set; }

        public int SetIntervalHours { get; set; }

        /// <summary>
        /// The set-interval start time is stored as text, and this class does no parsing or format
        /// check on it.
        /// </summary>
        public string SetIntervalStartTime { get; set; }

        public int PartCounterTypeId { get; set; }

        public int ChartValues { get; set; }

        public int EquipmentOEEHighlighting { get; set; }

        public int OEESummarySectionOption { get; set; }

        public int OEESummaryAverageTextOption { get; set; }

        public int OEESummaryTargetOption { get; set; }

        public bool EquipmentChartDataOnly { get; set; }

        public List<int> EquipmentsList { get; set; }

        public List<int> ReportGroupsList { get; set; }

        public List<int> PlantsList { get; set; }

        public string StartDateTime { get; set; }

        public string StopDateTime { get; set; }

        public double FontSize { get; set; }

        public int RTVChart { get; set; }

        public bool IsPlanneDowntimeChecked { get; set; }

        public bool IsUnplannedDowntimeChecked { get; set; }

        public bool IsUnknownDowntimeChecked { get; set; }

        public int CumulativeId { get; set; }

        public int CutOffId { get; set; }

        public decimal CutOffPercentage { get; set; }

        public int ZeroDowntimesId { get; set; }

        public int ParetoById { get; set; }

        public int UnknownDowntimeId { get; set; }

        public ChartConfigMetricOptionsSettings MetricOptionsSettings { get; set; }

        public bool IsFirstDataLoad { get; set; }

        public string AppUsageAccountId { get; set; }

        public string AppUsagePlatform { get; set; }

        public string AppUsageVersion { get; set; }

        public string AppUsageLayout { get; set; }

        public string AppUsageFramework { get; set; }

        public int AppUsageSourceActivityId { get; set; }
        public bool RequestTrailingEquipmentStatusOnly { get; set; }

        public bool MergePartCountTypes { get; set; }

        public string ShiftNames { get; set; }

        public ChartConfigOEESummaryOptionsSettings OEESummaryOptionsSettings { get; set; }

        public int OEEChartSortingOptions { get; set; }
        public int ReportBy { get; set; }
        public List<String> SelectedTypes { get; set; }
        public String RTLColor { get; set; }
        public String RTLColorDisplay { get; set; }
        public List<KeyValueOrdinal> RTVColumns { get; set; }
        public List<String> SelectedGeneralStatusFilter { get; set; }
        public List<String> SelectedSpecificStatusFilter { get; set; }
        public bool AllPartIds { get; set; }
        /// <summary>
        /// DateTime.Now is captured once and formatted with the current culture's default pattern.
        /// StartDateTime, StopDateTime and CurrentClientDateTime therefore start identical, and
        /// their text layout depends on the culture of the thread that builds the filter.
        /// ClientTimeZoneId is the local zone of the machine running this constructor.
        /// </summary>
        public RTVChartFilter()
        {
            ClientTimeZoneId = TimeZoneInfo.Local.Id;
            var now = DateTime.Now.ToString();
            StartDateTime = now;
            StopDateTime = now;
            CurrentClientDateTime = now;
        }

        /// <summary>
        /// MemberwiseClone copies only value properties and references, so the lists,
        /// ChartSortingOptionsSettings, MetricOptionsSettings and OEESummaryOptionsSettings stay
        /// shared. Adding to clone.EquipmentsList also changes the original's list, but assigning a
        /// new list to the clone does not.
        /// </summary>
        public RTVChartFilter Clone()
        {
            return (RTVChartFilter)MemberwiseClone();
        }
    }
}
