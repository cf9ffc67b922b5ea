/*
 * Plain data contracts that carry a saved chart configuration. ChartConfigSettings is the root and
 * holds one object per settings area: equipment, time frame, equipment status, exclusion and
 * sorting, and part and work order filters, plus chart option sections whose types are defined
 * elsewhere. Every class uses an empty XML namespace and explicit DataMember orders, so with
 * DataContractSerializer the element names and their sequence are part of the stored format. The
 * classes hold no logic, and any section or list may be null when it was never set or was absent
 * from the stored data.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts
{
    /// <summary>
    /// The Order values fix the sequence of the section elements. DataContractSerializer reads
    /// elements in that sequence, so renumbering or renaming a member can make older saved data
    /// lose that section on load.
    /// </summary>
    [DataContract(Namespace = "")]
    public class ChartConfigSettings
    {
        [DataMember(Order = 1)]
        public SavedConfigEquipmentSettings EquipmentSettings { get; set; }

        [DataMember(Order = 2)]
        public SavedConfigTimeFrameSettings TimeFrameSettings { get; set; }

        [DataMember(Order = 3)]
        public SavedConfigEquipmentStatusSettings EquipmentStatusSettings { get; set; }

        [DataMember(Order = 4)]
        public ChartConfigDisplayOptionsSettings ChartDisplayOptionsSettings { get; set; }

        [DataMember(Order = 5)]
        public ChartConfigMetricOptionsSettings ChartMetricOptionsSettings { get; set; }

        [DataMember(Order = 6)]
        public ChartConfigOEESummaryOptionsSettings ChartOEESummaryOptionsSettings { get; set; }

        [DataMember(Order = 7)]
        public ChartConfigAlarmOptionsSettings ChartAlarmOptionsSettings { get; set; }

        [DataMember(Order = 8)]
        public ChartConfigPartNumberTreeOptionsSettings ChartPartNumberTreeOptionsSettings { get; set; }

        [DataMember(Order = 9)]
        public ChartConfigSettingsOptionsSettings ChartSettingsOptionsSettings { get; set; }

        [DataMember(Order = 10)]
        public ChartConfigReportDisplayOptionsSettings ChartReportDisplayOptionsSettings { get; set; }

        [DataMember(Order = 11)]
        public SavedConfigExcludeSortSettings ExcludeSortSettings { get; set; }

        [DataMember(Order = 12)]
        public ChartConfigMetricTrendOptionsSettings ChartMetricTrendOptionsSettings { get; set; }

        [DataMember(Order = 13)]
        public SavedConfigPartWorkOrderExcludeSettings ChartPartWorkOrderExcludeSettings { get; set; }

    }

    /// <summary>
    /// Equipment choice for a saved chart. FilterGrouping and DisplayGrouping are stored as plain
    /// ints, so their meaning is set by the code that reads them.
    /// </summary>
    [DataContract(Namespace = "")]
    public class SavedConfigEquipmentSettings
    {
        [DataMember(Order = 1)]
        public int FilterGrouping { get; set; }

        [DataMember(Order = 2)]
        public int DisplayGrouping { get; set; }

        /// <summary>
        /// Null when the element was absent from the stored data, because the serializer does not
        /// create the list on its own.
        /// </summary>
        [DataMember(Order = 3)]
        public List<EquipmentSettings> Equipments { get; set; }

        [DataMember(Order = 4)]
        public bool IncludeAllEquipment { get; set; }

        [DataMember(Order = 5)]
        public bool DynamicallyAddNewEquipment { get; set; }

    }

    [DataContract(Namespace = "")]
    public class SavedConfigTimeFrameSettings
    {
        [DataMember(Order = 1)]
        public int QuickSelect { get; set; }

        [DataMember(Order = 2)]
        public int StartDay { get; set; }

        [DataMember(Order = 3)]
        public int StopDay { get; set; }

        /// <summary>
        /// Nullable, so a saved frame can leave its explicit start and stop times unset. A null is
        /// written as a nil element rather than left out.
        /// </summary>
        [DataMember(Order = 4)]
        public DateTime? StartTime { get; set; }

        [DataMember(Order = 5)]
        public DateTime? StopTime { get; set; }

        [DataMember(Order = 6)]
        public int ShiftGroup { get; set; }
        [DataMember(Order = 7)]
        public List<int> Shifts { get; set; }

        [DataMember(Order = 8)]
        public int QuickSelectDay { get; set; }

        /// <summary>
        /// Shares Order 8 with QuickSelectDay. For equal orders DataContractSerializer sorts
        /// members by name, so QuickSelectDay is written and read before QuickSelectWeek, and
        /// renaming either one can swap them.
        /// </summary>
        [DataMember(Order = 8)]
        public string QuickSelectWeek { get; set; }
    }

    /// <summary>
    /// Status filters for a chart. Each of the cycle, planned and unplanned downtime groups pairs
    /// an int choice with an All flag and a list of specific status ids.
    /// </summary>
    [DataContract(Namespace = "")]
    public class SavedConfigEquipmentStatusSettings
    {
        [DataMember(Order = 1)]
        public int CycleStatus { get; set; }

        [DataMember(Order = 2)]
        public bool AllCycleSpecificStatus { get; set; }

        [DataMember(Order = 3)]
        public List<int> CycleSpecificStatus { get; set; }

        [DataMember(Order = 4)]
        public int PlannedDowntimeStatus { get; set; }

        [DataMember(Order = 5)]
        public bool AllPlannedDowntimeSpecificStatus { get; set; }

        [DataMember(Order = 6)]
        public List<int> PlannedDowntimeSpecificStatus { get; set; }

        [DataMember(Order = 7)]
        public int UnplannedDowntimeStatus { get; set; }

        [DataMember(Order = 8)]
        public bool AllUnplannedDowntimeSpecificStatus { get; set; }

        [DataMember(Order = 9)]
        public List<int> UnplannedDowntimeSpecificStatus { get; set; }

        [DataMember(Order = 10)]
        public List<int> SelectedGeneralStatus { get; set; }

        [DataMember(Order = 11)]
        public List<int> SelectedSpecificStatus { get; set; }

        [DataMember(Order = 12)]
        public bool IsPlannedDowntimeChecked { get; set; }

        [DataMember(Order = 13)]
        public bool IsUnplannedDowntimeChecked { get; set; }

        [DataMember(Order = 14)]
        public bool IsUnknownDowntimeChecked { get; set; }

        [DataMember(Order = 15)]
        public int DowntimeTypeId { get; set; }

        [DataMember(Order = 16)]
        public int CumulativeId { get; set; }

        [DataMember(Order = 17)]
        public int CutOffId { get; set; }

        /// <summary>
        /// Decimal keeps the cut-off percentage exact through serialization.
        /// </summary>
        [DataMember(Order = 18)]
        public decimal CutOffPercentage { get; set; }

        [DataMember(Order = 19)]
        public int ZeroDowntimesId { get; set; }

        [DataMember(Order = 20)]
        public int ScaleLabelId { get; set; }

        [DataMember(Order = 21)]
        public int ParetoById { get; set; }

        /// <summary>
        /// Shares Order 21 with ParetoById. Within the same order members are sorted by name, so
        /// ParetoById precedes UnknownDowntimeId in the stored XML.
        /// </summary>
        [DataMember(Order = 21)]
        public int UnknownDowntimeId { get; set; }

    }

    /// <summary>
    /// Exclusion and sort choices. The percentage thresholds are strings, so an empty or
    /// non-numeric entry is stored as typed, without parsing.
    /// </summary>
    [DataContract(Namespace = "")]
    public class SavedConfigExcludeSortSettings
    {
        [DataMember(Order = 1)]
        public string ExcludeGreaterThanPct { get; set; }

        [DataMember(Order = 2)]
        public string ExcludeLessThanPct { get; set; }

        [DataMember(Order = 3)]
        public int ExcludeById { get; set; }

        [DataMember(Order = 4)]
        public int SortById { get; set; }

        [DataMember(Order = 5)]
        public int SortOrderId { get; set; }

        [DataMember(Order = 6)]
        public int DisplayGroupingId { get; set; }

    }

    /// <summary>
    /// Part and work order filters. All four members are strings, so an unset field shows up only
    /// as null versus empty.
    /// </summary>
    [DataContract(Namespace = "")]
    public class SavedConfigPartWorkOrderExcludeSettings
    {
        [DataMember(Order = 1)]
        public string PartNumber { get; set; }

        [DataMember(Order = 2)]
        public string WorkOrderNumber { get; set; }

        [DataMember(Order = 3)]
        public string ExcludeGreaterThan { get; set; }

        [DataMember(Order = 4)]
        public string ExcludeLessThan { get; set; }

    }

}
