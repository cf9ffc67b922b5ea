/*
 * Report filter passed around as a single object. It holds the report type and saved name, and the
 * time window in several forms: JSON strings, quick-select values, and DateTime bounds with client
 * and target time zones. It also holds selections of equipment, plants, groups, part numbers, work
 * orders, users and custom variables, status and downtime choices, shift settings, scrap and
 * reject options, and chart display options. Its one method, HasShifts, reports whether any shift
 * selection or shift mode is active. Nothing here keeps related fields in step, such as
 * StartDateTime and StartDateTimeJSON.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using System;
using System.Collections.Generic;
namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class ReportFilter
    {
        public bool UseCache { get; set; }

        public string ReportType { get; set; }

        public string SavedName { get; set; }

        /// <summary>
        /// The start and stop bounds exist both as JSON strings and as DateTime values. The class
        /// does not convert between these forms, so each form has to be set on its own.
        /// </summary>
        public string StartDateTimeJSON { get; set; }

        public string StopDateTimeJSON { get; set; }

        public string QuickSelectInterval { get; set; }

        public string QuickSelect { get; set; }

        /// <summary>
        /// DateTime carries no offset, so the zone ids and ClientTimeZoneOffset are kept next to it
        /// as separate values.
        /// </summary>
        public DateTime StartDateTime { get; set; }

        public DateTime StopDateTime { get; set; }

        public string ClientTimeZoneId { get; set; }
        public string TargetTimeZoneId { get; set; }

        /// <summary>
        /// The client offset is a string, not a TimeSpan, so its format is whatever the sender
        /// writes.
        /// </summary>
        public string ClientTimeZoneOffset { get; set; }

        public bool ClientIsDaylightSavingsTime { get; set; }

        public int FilterGrouping { get; set; }

        public int DisplayGrouping { get; set; }

        public int DisplayGroupingPareto { get; set; }

        /// <summary>
        /// Id lists are null until assigned. IncludeAllEquipment and the All* flags are separate
        /// booleans and do not fill or clear these lists.
        /// </summary>
        public List<int> EquipmentsList { get; set; }

        public bool IncludeAllEquipment { get; set; }

        public bool UseDynamicallyMapping { get; set; }

        public List<int> ReportGroupsList { get; set; }

        public List<int> PartNumberIdList { get; set; }

        public List<int> WorkOrderIdList { get; set; }

        public List<int> PlantsList { get; set; }

        public string CycleStatus { get; set; }

        public string CycleSpecificList { get; set; }

        public bool AllCycleSpecificStatus { get; set; }

        public string PlannedDowntimeStatus { get; set; }

        public string PlannedDowntimeSpecificList { get; set; }

        public bool AllPlannedDowntimeSpecificStatus { get; set; }

        public string UnplannedDowntimeStatus { get; set; }

        public string UnplannedDowntimeSpecificList { get; set; }

        public bool AllUnplannedDowntimeSpecificStatus { get; set; }

        public bool AllGeneralStatus { get; set; }

        public List<string> SelectedGeneralStatus { get; set; }

        public List<string> SelectedSpecificStatus { get; set; }

        public int ShiftGroupId { get; set; }

        public bool UseShiftMapping { get; set; }

        /// <summary>
        /// Keyed by int, with a list of shift ids per key. HasShifts does not read it, so a filled
        /// ShiftFilter alone does not make HasShifts return true.
        /// </summary>
        public Dictionary<int, List<int>> ShiftFilter { get; set; }

        /// <summary>
        /// HasShifts treats this list as a shift selection once it holds at least one id.
        /// </summary>
        public List<int> SelectedShiftIds { get; set; }

        public string ShiftNames { get; set; }
        public bool IsPlannedDowntimeChecked { get; set; }
        public bool IsUnplannedDowntimeChecked { get; set; }

        public bool IsUnknownDowntimeChecked { get; set; }

        public int CumulativeId { get; set; }

        public int CutOffId { get; set; }

        /// <summary>
        /// Decimal, with no range check in this class.
        /// </summary>
        public decimal CutOffPercentage { get; set; }

        public int ZeroDowntimeId { get; set; }

        public int ParetoById { get; set; }

        public int ScaleLabelId { get; set; }

        public int PartCounterTypeId { get; set; }

        public bool AllPartIds { get; set; }

        public bool AllEquipmentIds { get; set; }

        public int PartCountTypeId { get; set; }

        public int OperationTypeChartType { get; set; }

        /// <summary>
        /// The exclude bounds are strings, so they need parsing before any numeric comparison.
        /// </summary>
        public string ExcludeGreaterThanValue { get; set; }

        public string ExcludeLessThanValue { get; set; }

        public List<string> SelectedGeneralStatusFilter { get; set; }
        public List<string> SelectedSpecificStatusFilter { get; set; }
        //-Alarm
        public List<string> AlarmTypes { get; set; }

        public int NoteType { get; set; }

        public string PartNumberFilter { get; set; }

        public string WorkOrderFilter { get; set; }

        public int UnknownDowntimeId { get; set; }

        public string Period { get; set; }

        public string LastNumberOfPeriod { get; set; }

        /// <summary>
        /// Per-period and per-shift ranges, each null until assigned.
        /// </summary>
        public List<PerPeriodData> PerPeriodDateRange { get; set; }

        public List<PerPeriodData> ShiftPerPeriodDateRange { get; set; }

        public Dictionary<int, GroupCurrentShiftData> GroupShiftData { get; set; }

        /// <summary>
        /// Nullable, so an unselected day is null rather than 0.
        /// </summary>
        public int? SelectedStartDay { get; set; }

        public int? SelectedStopDay { get; set; }

        public string SelectedStartTime { get; set; }

        public string SelectedStopTime { get; set; }

        public bool IsQuickSelectOther { get; set; }

        public string UtilizationSortBy { get; set; }

        public string SortBy { get; set; }

        public string SortOrder { get; set; }

        public int DisplayTopXAlarms { get; set; }

        public string ExcludePartsOutsideOfShift { get; set; }

        public int WorkOrderUserStatusSortingBy { get; set; }

        public string GroupByPeriod { get; set; }
        public DateTime SetIntervalStartTime { get; set; }
        public bool AllUserIds { get; set; }
        public bool AllUserGroupIds { get; set; }
        public List<int> UserIdList { get; set; }
        public List<int> UserGroupIdList { get; set; }
        public string ChartDate { get; set; }
        public int ListReportId { get; set; }

        public int ShowOnlyStatusId { get; set; }

        public bool UseShifts { get; set; }

        public bool UseCurrentShift { get; set; }
        

        //-Reset Range
        public int ResetIntervalType { get; set; }
        /// <summary>
        /// Int with no range check here, so zero or negative values are accepted as set.
        /// </summary>
        public int ResetIntervalHours { get; set; }

        //- Color By
        public List<EquipmentStatus> AllEquipmentStatus { get; set; }



        //- Shift History
        public bool UseShiftHistory { get; set; }

        /// <summary>
        /// Returns true if SelectedShiftIds holds at least one id, or if any of UseShifts,
        /// UseCurrentShift, UseShiftHistory or UseShiftMapping is true; otherwise it returns false.
        /// A null or empty list with all four flags false gives false. ShiftFilter, ShiftGroupId
        /// and ShiftNames are not consulted.
        /// </summary>
        public bool HasShifts()
        {
            // The null test comes before Count, so an unset list returns through the flag check
            // instead of throwing.
            if (SelectedShiftIds != null && SelectedShiftIds.Count > 0)
                return true;
            // Any one of these flags is enough on its own, even when no shift ids are chosen.
            if (UseShifts || UseCurrentShift || UseShiftHistory || UseShiftMapping)
                return true;

            return false;
        }
        //- Shift History

        public Dictionary<string, string> ResourceStringList { get; set; }

        //List of Equipment Status For Top Cumulative and Pareto By
        public List<int> ProcessEquipmentStatusIds { get; set; }
        public string TrendEquipmentStatus { get; set; }
        public int ProcessTrendEquipmentStatus { get; set; }

        public int GroupByPeriodId { get; set; }
        public int TargetUtilizationId { get; set; }
        public int MovingAverageId { get; set; }
        /// <summary>
        /// Int with no check here; a size of 0 or below is stored as given.
        /// </summary>
        public int MovingAverageSize { get; set; }
        /// <summary>
        /// These chart settings are reference-typed and stay null until set.
        /// </summary>
        public MetricDefinitionProp MetricDefinitionProps { get; set; }
        public ChartConfigMetricOptionsSettings MetricOptionsSettings { get; set; }
        public List<MetricDefinition> MetricDefinitions { get; set; }


        /// <summary>
        /// The good, scrap and reject selection flags are independent, so any mix, including none,
        /// can be set.
        /// </summary>
        public bool IsSelectedGoodPart { get; set; }
        public bool IsSelectedScrapPart { get; set; }
        public string ScrapReasonsType { get; set; }
        public List<int> ScrapReasonSpecificIds { get; set; }

        public bool IsSelectedRejectPart { get; set; }
        public string RejectReasonsType { get; set; }
        public List<int> RejectReasonSpecificIds { get; set; }
        //Custom Variables
        public bool IncludeAllCustomVariables { get; set; }
        public List<int> CustomVariableList { get; set; }
        /// <summary>
        /// A string, so it has to be parsed before it can be used as a bin count.
        /// </summary>
        public string NumberOfBins { get; set; }
        public OEEChartOptions OEEChartOptions { get; set; }
        public int AxisIntervalId { get; set; }
        public ChartConfigAlarmOptionsSettings AlarmOptionsSettings { get; set; }
        public string PathSelected { get; set; }
        public bool ShowLegend { get; set; }
        public int FontSize { get; set; }
        public int DisplayOrientation { get; set; }
        public bool SeparateEquipmentIntoTabs { get; set; }
        public ChartSortingOptionsSettings SortingOptionsSettings { get; set; }
        public string RTLColor { get; set; }        
        public string RTLColorDisplay { get; set; }

        public string TimelineStatusSummary { get; set; }
        public string OptionShiftBy { get; set; }
        public string OptionEquipmentBy { get; set; }
        public int DurationDisplayFormat { get; set; }
        public string DurationDisplayBy { get; set; }
        public string StartMyDayAt { get; set; }
        /// <summary>
        /// Nested filter object, null until assigned.
        /// </summary>
        public DataPointFilter DataPointFilter { get; set; }
        public bool ReportMultiColumns { get; set; }


    }
}
