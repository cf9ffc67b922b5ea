/*
 * Declares data-contract classes that hold per-report filter and display settings as plain
 * properties with no logic. Each class and member is marked for DataContractSerializer with an
 * empty XML namespace and an explicit Order. Most report classes embed a list of EquipmentSettings
 * for the equipment selection, and the grid classes embed a list of RTVGridColumns for column
 * layout, so one report configuration serializes as a single nested XML tree. The serializer
 * writes members sorted by Order and then by name, and on reading it expects elements in that same
 * sequence. Deserialization runs no constructors or initializers, so any member missing from the
 * XML keeps its default: null for lists, strings, nested objects and nullable values, and zero or
 * false otherwise.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts
{
    /// <summary>
    /// Settings for the equipment status chart: period and display grouping, the equipment
    /// selection, and three status families (cycle, planned downtime, unplanned downtime), each
    /// held as an int, an All flag and a list of ids, followed by chart, font and legend options.
    /// Because Namespace is empty, elements carry no XML namespace and are identified only by the
    /// class and property names, so renaming either changes the XML this type reads and writes.
    /// </summary>
    [DataContract(Namespace = "")]
    public class EquipmentStatusSettings
    {
        // Group : Period
        [DataMember(Order = 1)]
        public int FilterGrouping { get; set; }

        // Group : Display
        [DataMember(Order = 2)]
        public int DisplayGrouping { get; set; }

        /// <summary>
        /// Null when the element is absent, because nothing initializes it and the serializer skips
        /// constructors, so code that iterates it must handle null as well as an empty list.
        /// </summary>
        [DataMember(Order = 3)]
        public List<EquipmentSettings> Equipments { get; set; }

        [DataMember(Order = 4)]
        public int CycleStatus { get; set; }

        [DataMember(Order = 5)]
        public bool AllCycleSpecificStatus { get; set; }

        /// <summary>
        /// Sits beside AllCycleSpecificStatus, and nothing in this class keeps the flag and the
        /// list consistent, so both can be set at once.
        /// </summary>
        [DataMember(Order = 6)]
        public List<int> CycleSpecificStatus { get; set; }   // Group : Status


        [DataMember(Order = 7)]
        public int PlannedDowntimeStatus { get; set; }

        [DataMember(Order = 8)]
        public bool AllPlannedDowntimeSpecificStatus { get; set; }

        /// <summary>
        /// Shares Order 8 with AllPlannedDowntimeSpecificStatus, and Order 9 is unused. When Order
        /// values are equal, the serializer breaks the tie by ordinal name comparison, so
        /// AllPlannedDowntimeSpecificStatus is still written first, then this list, then
        /// UnplannedDowntimeStatus at 10. Renaming either member could swap the two, and XML
        /// written in the old sequence would then read back with one of them skipped.
        /// </summary>
        [DataMember(Order = 8)]
        public List<int> PlannedDowntimeSpecificStatus { get; set; }

        [DataMember(Order = 10)]
        public int UnplannedDowntimeStatus { get; set; }

        [DataMember(Order = 11)]
        public bool AllUnplannedDowntimeSpecificStatus { get; set; }

        [DataMember(Order = 12)]
        public List<int> UnplannedDowntimeSpecificStatus { get; set; }  // Group : Status


        [DataMember(Order = 13)]
        public int TimeScale { get; set; }                  // Group : Chart


        [DataMember(Order = 14)]
        public double FontSize { get; set; }                // Group : Font Size


        [DataMember(Order = 15)]
        public int ChartRows { get; set; }                  // Group : Chart


        [DataMember(Order = 16)]
        public int ChartRowsQuantity { get; set; }


        [DataMember(Order = 17)]
        public int ChartLegend { get; set; }   // Group : Chart Legend

        /// <summary>
        /// Like every bool here, this reads back as false when its element is absent, so XML stored
        /// without it yields an unchecked value.
        /// </summary>
        [DataMember(Order = 18)]
        public bool IncludeAllEquipment { get; set; }

        /// <summary>
        /// A nested object written as a child element named after this property; it is null when
        /// absent, so check it before reading its members.
        /// </summary>
        [DataMember(Order = 19)]
        public ChartSortingOptionsSettings ChartSortingOptionsSettings { get; set; }
    }

    /// <summary>
    /// Settings for the equipment status grid. Instead of the int-plus-All-flag layout, each status
    /// family is a plain list of ids, and the class adds column layout, font, reset interval,
    /// legend, highlighting, sorting and part counter options.
    /// </summary>
    [DataContract(Namespace = "")]
    public class EquipmentStatusGridSettings
    {
        // Group : Period
        [DataMember(Order = 1)]
        public int FilterGrouping { get; set; }

        [DataMember(Order = 2)]
        public List<EquipmentSettings> Equipments { get; set; }

        [DataMember(Order = 3)]
        public List<int> EquipmentStatus { get; set; }

        [DataMember(Order = 4)]
        public List<int> CycleEquipmentStatus { get; set; }   // Group : Status

        [DataMember(Order = 5)]
        public List<int> PlannedDowntimeEquipmentStatus { get; set; }   // Group : Status

        [DataMember(Order = 6)]
        public List<int> UnplannedDowntimeEquipmentStatus { get; set; }   // Group : Status


        /// <summary>
        /// Each entry carries its own Ordinal and IsSelected, so the list holds both the position
        /// and the visibility of each column. The index in the list and Ordinal are separate
        /// values, and nothing here keeps them in step.
        /// </summary>
        [DataMember(Order = 7)]
        public List<RTVGridColumns> RTVGridColumns { get; set; }

        [DataMember(Order = 8)]
        public int FontSizeType { get; set; }          // Group : Font Size

        [DataMember(Order = 9)]
        public double FontSize { get; set; }          // Group : Font Size

        /// <summary>
        /// Forms a group with ResetIntervalHours and ResetIntervalStartTime at Order 11 and 12. The
        /// three are stored independently and are not validated against each other.
        /// </summary>
        [DataMember(Order = 10)]
        public int ResetIntervalType { get; set; }    // Group : Options


        [DataMember(Order = 11)]
        public int ResetIntervalHours { get; set; }    // Group : Options


        /// <summary>
        /// Nullable, so an absent element or one marked nil reads back as null rather than
        /// DateTime.MinValue.
        /// </summary>
        [DataMember(Order = 12)]
        public DateTime? ResetIntervalStartTime { get; set; }   // Group : Options


        [DataMember(Order = 13)]
        public int ChartLegend { get; set; }   // Group : Chart Legend


        [DataMember(Order = 14)]
        public int RowHighlighting { get; set; }


        /// <summary>
        /// A separate element from IncludeAllEquipment at Order 17; each defaults to false on its
        /// own when missing.
        /// </summary>
        [DataMember(Order = 15)]
        public bool IncludeAllEquipmentStatus { get; set; }

        [DataMember(Order = 16)]
        public ChartSortingOptionsSettings ChartSortingOptionsSettings { get; set; }

        [DataMember(Order = 17)]
        public bool IncludeAllEquipment { get; set; }

        [DataMember(Order = 18)]
        public int PartCounterTypeId { get; set; }

        [DataMember(Order = 19)]
        public int UserDisplayOption { get; set; }
    }

    /// <summary>
    /// Settings for the equipment status summary. Its grouping, equipment and status-family members
    /// follow the same element sequence as EquipmentStatusSettings, then come font, reset interval
    /// and legend options and three flags for planned, unplanned and unknown downtime.
    /// </summary>
    [DataContract(Namespace = "")]
    public class EquipmentStatusSummarySettings
    {
        [DataMember(Order = 1)]
        public int FilterGrouping { get; set; }   // Group : Period



        [DataMember(Order = 2)]
        public int DisplayGrouping { get; set; }   // Group : Display



        /// <summary>
        /// Null when absent, as with every list in these classes.
        /// </summary>
        [DataMember(Order = 3)]
        public List<EquipmentSettings> Equipments { get; set; }



        [DataMember(Order = 4)]
        public int CycleStatus { get; set; }



        [DataMember(Order = 5)]
        public bool AllCycleSpecificStatus { get; set; }



        /// <summary>
        /// The All flag at Order 5 precedes this list in element sequence, which is the same layout
        /// used by the chart, timeline and Pareto settings.
        /// </summary>
        [DataMember(Order = 6)]
        public List<int> CycleSpecificStatus { get; set; }   // Group : Status



        //7
        [DataMember(Order = 7)]
        public int PlannedDowntimeStatus { get; set; }



        //8
        [DataMember(Order = 8)]
        public bool AllPlannedDowntimeSpecificStatus { get; set; }



        //9
        [DataMember(Order = 9)]
        public List<int> PlannedDowntimeSpecificStatus { get; set; }


        //10
        [DataMember(Order = 10)]
        public int UnplannedDowntimeStatus { get; set; }



        //11
        [DataMember(Order = 11)]
        public bool AllUnplannedDowntimeSpecificStatus { get; set; }



        //12
        [DataMember(Order = 12)]
        public List<int> UnplannedDowntimeSpecificStatus { get; set; }  // Group : Status



        //13
        [DataMember(Order = 13)]
        public int FontSizeType { get; set; }          // Group : Font Size



        //14
        [DataMember(Order = 14)]
        public double FontSize { get; set; }          // Group : Font Size



        //15
        [DataMember(Order = 15)]
        public int ResetIntervalType { get; set; }    // Group : Options



        //16
        [DataMember(Order = 16)]
        public int ResetIntervalHours { get; set; }    // Group : Options



        //17
        [DataMember(Order = 17)]
        public DateTime? ResetIntervalStartTime { get; set; }   // Group : Options



        //18
        [DataMember(Order = 18)]
        public int ChartLegend { get; set; }   // Group : Chart Legend



        //19
        [DataMember(Order = 19)]
        public bool IsPlannedDowntimeChecked { get; set; }



        //20
        [DataMember(Order = 20)]
        public bool IsUnplannedDowntimeChecked { get; set; }



        //21
        [DataMember(Order = 21)]
        public bool IsUnknownDowntimeChecked { get; set; }



        //22
        [DataMember(Order = 22)]
        public bool IncludeAllEquipment { get; set; }
    }

    /// <summary>
    /// Settings for the downtime Pareto report. It repeats the summary settings' members up to
    /// IsUnplannedDowntimeChecked, then adds Pareto options: cumulative and cut-off ids, a decimal
    /// cut-off percentage, zero-downtime and pareto-by ids, and an unknown-downtime id.
    /// IncludeAllEquipment and UnknownDowntimeId both carry Order 25, and the ordinal name
    /// tie-break puts IncludeAllEquipment first, then UnknownDowntimeId, then ParetoById at 26,
    /// which differs from the declaration order. XML must follow the written sequence to read back
    /// fully.
    /// </summary>
    [DataContract(Namespace = "")]
    public class EquipmentStatusDowntimeParetoSettings
    {
        [DataMember(Order = 1)]
        public int FilterGrouping { get; set; }   // Group : Period



        [DataMember(Order = 2)]
        public int DisplayGrouping { get; set; }   // Group : Display



        [DataMember(Order = 3)]
        public List<EquipmentSettings> Equipments { get; set; }



        [DataMember(Order = 4)]
        public int CycleStatus { get; set; }



        [DataMember(Order = 5)]
        public bool AllCycleSpecificStatus { get; set; }



        /// <summary>
        /// The status lists here are plain List&lt;int&gt; with no duplicate or range checks, so
        /// the same id may appear more than once.
        /// </summary>
        [DataMember(Order = 6)]
        public List<int> CycleSpecificStatus { get; set; }   // Group : Status



        //7
        [DataMember(Order = 7)]
        public int PlannedDowntimeStatus { get; set; }



        //8
        [DataMember(Order = 8)]
        public bool AllPlannedDowntimeSpecificStatus { get; set; }



        //9
        [DataMember(Order = 9)]
        public List<int> PlannedDowntimeSpecificStatus { get; set; }



        //10
        [DataMember(Order = 10)]
        public int UnplannedDowntimeStatus { get; set; }



        //11
        [DataMember(Order = 11)]
        public bool AllUnplannedDowntimeSpecificStatus { get; set; }



        //12
        [DataMember(Order = 12)]
        public List<int> UnplannedDowntimeSpecificStatus { get; set; }  // Group : Status



        //13
        [DataMember(Order = 13)]
        public int FontSizeType { get; set; }          // Group : Font Size



        //14
        [DataMember(Order = 14)]
        public double FontSize { get; set; }          // Group : Font Size



        //15
        [DataMember(Order = 15)]
        public int ResetIntervalType { get; set; }    // Group : Options



        //16
        [DataMember(Order = 16)]
        public int ResetIntervalHours { get; set; }    // Group : Options



        //17
        [DataMember(Order = 17)]
        public DateTime? ResetIntervalStartTime { get; set; }   // Group : Options



        //18
        [DataMember(Order = 18)]
        public int ChartLegend { get; set; }   // Group : Chart Legend



        //19
        [DataMember(Order = 19)]
        public bool IsPlannedDowntimeChecked { get; set; }



        //20
        [DataMember(Order = 20)]
        public bool IsUnplannedDowntimeChecked { get; set; }



        //21
        [DataMember(Order = 21)]
        public int CumulativeId { get; set; }



        //22
        [DataMember(Order = 22)]
        public int CutOffId { get; set; }



        //23
        [DataMember(Order = 23)]
        public decimal CutOffPercentage { get; set; }



        //24
        [DataMember(Order = 24)]
        public int ZeroDowntimesId { get; set; }

        //25
        [DataMember(Order = 25)]
        public bool IncludeAllEquipment { get; set; }

        // 26
        [DataMember(Order = 26)]
        public int ParetoById { get; set; }

        // 25
        [DataMember(Order = 25)]
        public int UnknownDowntimeId { get; set; }
    }

    /// <summary>
    /// Settings for the equipment status timeline. It uses the summary's grouping, equipment and
    /// status members at Order 1 to 12, then time scale, scale label, font, chart rows, row
    /// quantity, legend and include-all options.
    /// </summary>
    [DataContract(Namespace = "")]
    public class EquipmentStatusTimelineSettings
    {
        // Group : Period
        [DataMember(Order = 1)]
        public int FilterGrouping { get; set; }

        // Group : Display
        [DataMember(Order = 2)]
        public int DisplayGrouping { get; set; }

        [DataMember(Order = 3)]
        public List<EquipmentSettings> Equipments { get; set; }

        [DataMember(Order = 4)]
        public int CycleStatus { get; set; }

        [DataMember(Order = 5)]
        public bool AllCycleSpecificStatus { get; set; }

        [DataMember(Order = 6)]
        public List<int> CycleSpecificStatus { get; set; }   // Group : Status

        [DataMember(Order = 7)]
        public int PlannedDowntimeStatus { get; set; }

        [DataMember(Order = 8)]
        public bool AllPlannedDowntimeSpecificStatus { get; set; }

        [DataMember(Order = 9)]
        public List<int> PlannedDowntimeSpecificStatus { get; set; }

        [DataMember(Order = 10)]
        public int UnplannedDowntimeStatus { get; set; }

        [DataMember(Order = 11)]
        public bool AllUnplannedDowntimeSpecificStatus { get; set; }

        [DataMember(Order = 12)]
        public List<int> UnplannedDowntimeSpecificStatus { get; set; }  // Group : Status

        // Group : Chart
        [DataMember(Order = 13)]
        public int TimeScale { get; set; }

        [DataMember(Order = 14)]
        public int ScaleLabel { get; set; }  // Group : Chart Legend

        [DataMember(Order = 15)]
        public double FontSize { get; set; }    // Group : Font Size

        // Group : Chart
        [DataMember(Order = 16)]
        public int ChartRows { get; set; }

        [DataMember(Order = 17)]
        public int ChartRowsQuantity { get; set; }

        [DataMember(Order = 18)]
        public int ChartLegend { get; set; }   // Group : Chart Legend
        
        [DataMember(Order = 19)]
        public bool IncludeAllEquipment { get; set; }
    }

    /// <summary>
    /// Settings for the part counts report: grouping and equipment selection with font, reset
    /// interval and legend options, and no status filters.
    /// </summary>
    [DataContract(Namespace = "")]
    public class PartCountsSettings
    {
        // Group : Period
        [DataMember(Order = 1)]
        public int FilterGrouping { get; set; }

        // Group : Display
        [DataMember(Order = 2)]
        public int DisplayGrouping { get; set; }

        [DataMember(Order = 3)]
        public List<EquipmentSettings> Equipments { get; set; }

        [DataMember(Order = 4)]
        public int FontSizeType { get; set; }          // Group : Font Size

        [DataMember(Order = 5)]
        public double FontSize { get; set; }          // Group : Font Size

        [DataMember(Order = 6)]
        public int ResetIntervalType { get; set; }    // Group : Options

        [DataMember(Order = 7)]
        public int ResetIntervalHours { get; set; }    // Group : Options

        [DataMember(Order = 8)]
        public DateTime? ResetIntervalStartTime { get; set; }   // Group : Options

        [DataMember(Order = 9)]
        public int ChartLegend { get; set; }   // Group : Chart Legend

        [DataMember(Order = 10)]
        public bool IncludeAllEquipment { get; set; }
    }

	

    /// <summary>
    /// One equipment selection entry, embedded as a list in most report settings. The nullable
    /// group and plant ids can tell "not set" (null, which is also the result when the element is
    /// missing) apart from an id of zero. LevelId is a plain int and reads back as 0 when absent.
    /// </summary>
    [DataContract(Namespace = "")]
    public class EquipmentSettings
    {
        [DataMember(Order = 1)]
        public int? EquipmentGroup { get; set; }    // Group: Levels & Equipment

        /// <summary>
        /// Null when the element is absent, which differs from an empty list; an empty list is
        /// written as an empty element and reads back as a list with no items.
        /// </summary>
        [DataMember(Order = 2)]
        public List<int> Equipment { get; set; }    // Group: Levels & Equipment

        [DataMember(Order = 3)]
        public int LevelId { get; set; }

        [DataMember(Order = 4)]
        public int? Plant { get; set; }             // Group : Plant
    }

	/// <summary>
	/// A part selection entry shaped like EquipmentSettings but with no plant member. No class in
	/// this file declares a member of this type.
	/// </summary>
	[DataContract(Namespace = "")]
    public class PartSettings
    {
        [DataMember(Order = 1)]
        public int? PartGroup { get; set; }    // Group: Levels & Parts

        [DataMember(Order = 2)]
        public List<int> PartNumberId { get; set; }    // Group: Levels & Parts

        [DataMember(Order = 3)]
        public int LevelId { get; set; }
    }

    /// <summary>
    /// One grid column entry: a column id, its position, whether it is shown, and two strings that
    /// name and describe it. It is shared by the status, OEE and tool monitoring grid settings.
    /// </summary>
    [DataContract(Namespace = "")]
    public class RTVGridColumns
    {
        [DataMember(Order = 1)]
        public int RTVColumnId { get; set; }

        /// <summary>
        /// Nothing here checks that Ordinal values are unique or contiguous across the entries of
        /// one list.
        /// </summary>
        [DataMember(Order = 2)]
        public int Ordinal { get; set; }

        [DataMember(Order = 3)]
        public bool IsSelected { get; set; }

        [DataMember(Order = 4)]
        public string VariableName { get; set; }

        [DataMember(Order = 5)]
        public string Description { get; set; }
    }

    /// <summary>
    /// Settings for target utilization: grouping, equipment, a nested metric options object at
    /// Order 4, then font, reset interval, legend and include-all options.
    /// </summary>
    [DataContract(Namespace = "")]
    public class EquipmentTargetUtilizationSettings
    {
        // Group : Period
        [DataMember(Order = 1)]
        public int FilterGrouping { get; set; }

        // Group : Display
        [DataMember(Order = 2)]
        public int DisplayGrouping { get; set; }

        [DataMember(Order = 3)]
        public List<EquipmentSettings> Equipments { get; set; }

        // Group : Metric Options
        [DataMember(Order = 4)]
        public ChartConfigMetricOptionsSettings MetricOptionsSettings { get; set; }

        [DataMember(Order = 5)]
        public int FontSizeType { get; set; }          // Group : Font Size

        [DataMember(Order = 6)]
        public double FontSize { get; set; }          // Group : Font Size

        [DataMember(Order = 7)]
        public int ResetIntervalType { get; set; }    // Group : Options

        [DataMember(Order = 8)]
        public int ResetIntervalHours { get; set; }    // Group : Options

        [DataMember(Order = 9)]
        public DateTime? ResetIntervalStartTime { get; set; }   // Group : Options

        [DataMember(Order = 10)]
        public int ChartLegend { get; set; }   // Group : Chart Legend
        
        [DataMember(Order = 11)]
        public bool IncludeAllEquipment { get; set; }
    }

     /// <summary>
     /// Settings for the OEE grid. Its Order values skip 3, 5, 6, 14 and 15. Gaps have no effect
     /// because only the relative Order decides the element sequence, so a new member can take a
     /// gap value to land between existing ones without renumbering them.
     /// </summary>
     [DataContract(Namespace = "")]
    public class EquipmentOEEGridSettings
    {
        // Group : Period
        [DataMember(Order = 1)]
        public int FilterGrouping { get; set; }

        [DataMember(Order = 2)]
        public List<EquipmentSettings> Equipments { get; set; }

        // Group : Metric Options
        [DataMember(Order = 4)]
        public ChartConfigMetricOptionsSettings MetricOptionsSettings { get; set; }

        [DataMember(Order = 7)]
        public List<RTVGridColumns> RTVGridColumns { get; set; }

        [DataMember(Order = 8)]
        public int FontSizeType { get; set; }          // Group : Font Size

        [DataMember(Order = 9)]
        public double FontSize { get; set; }          // Group : Font Size

        [DataMember(Order = 10)]
        public int ResetIntervalType { get; set; }    // Group : Options

        [DataMember(Order = 11)]
        public int ResetIntervalHours { get; set; }    // Group : Options

        [DataMember(Order = 12)]
        public DateTime? ResetIntervalStartTime { get; set; }   // Group : Options

        [DataMember(Order = 13)]
        public int ChartValues { get; set; }   // Group : Chart Values

        /// <summary>
        /// The property has the same name as its type. It is written as a nested element and is
        /// null when absent.
        /// </summary>
        [DataMember(Order = 16)]
        public OEEChartSortingOptions OEEChartSortingOptions { get; set; }
        
        [DataMember(Order = 17)]
        public bool IncludeAllEquipment { get; set; }

        [DataMember(Order = 18)]
        public int EquipmentOEEHighlighting { get; set; }

        /// <summary>
        /// These three summary options are raw ints with no range check, and each reads back as 0
        /// when missing.
        /// </summary>
        [DataMember(Order = 19)]
        public int OEESummarySectionOption { get; set; }

        [DataMember(Order = 20)]
        public int OEESummaryAverageTextOption { get; set; }

        [DataMember(Order = 21)]
        public int OEESummaryTargetOption { get; set; }
    }

    /// <summary>
    /// Settings for the OEE summary. Unlike the other classes that carry status families, each
    /// family here puts its list of specific ids before its All flag (CycleSpecificStatus at 6,
    /// AllCycleSpecificStatus at 7). Its element sequence therefore differs from
    /// EquipmentStatusSettings even where member names match.
    /// </summary>
    [DataContract(Namespace = "")]
    public class EquipmentOEESummarySettings
    {
        // Group : Period
        [DataMember(Order = 1)]
        public int FilterGrouping { get; set; }

        // Group : Display
        [DataMember(Order = 2)]
        public int DisplayGrouping { get; set; }

        [DataMember(Order = 3)]
        public List<EquipmentSettings> Equipments { get; set; }

        /// <summary>
        /// A nested options object that is null when absent, like the other nested settings objects
        /// in these classes.
        /// </summary>
        [DataMember(Order = 4)]
        public ChartConfigOEESummaryOptionsSettings OEESummaryOptionsSettings { get; set; }

        [DataMember(Order = 5)]
        public int CycleStatus { get; set; }

        [DataMember(Order = 6)]
        public List<int> CycleSpecificStatus { get; set; }   // Group : Status

        [DataMember(Order = 7)]
        public bool AllCycleSpecificStatus { get; set; }

        [DataMember(Order = 8)]
        public int PlannedDowntimeStatus { get; set; }

        [DataMember(Order = 9)]
        public List<int> PlannedDowntimeSpecificStatus { get; set; }

        [DataMember(Order = 10)]
        public bool AllPlannedDowntimeSpecificStatus { get; set; }

        [DataMember(Order = 11)]
        public int UnplannedDowntimeStatus { get; set; }

        [DataMember(Order = 12)]
        public List<int> UnplannedDowntimeSpecificStatus { get; set; }  // Group : Status

        [DataMember(Order = 13)]
        public bool AllUnplannedDowntimeSpecificStatus { get; set; }

        [DataMember(Order = 14)]
        public int FontSizeType { get; set; }          // Group : Font Size

        [DataMember(Order = 15)]
        public double FontSize { get; set; }          // Group : Font Size

        [DataMember(Order = 16)]
        public int ResetIntervalType { get; set; }    // Group : Options

        [DataMember(Order = 17)]
        public int ResetIntervalHours { get; set; }    // Group : Options

        [DataMember(Order = 18)]
        public DateTime? ResetIntervalStartTime { get; set; }   // Group : Options

        [DataMember(Order = 19)]
        public int ChartLegend { get; set; }   // Group : Chart Legend

        [DataMember(Order = 20)]
        public bool IncludeAllEquipment { get; set; }
    }
    

	/// <summary>
	/// Settings for an embedded web page view: a URL string, an auto-refresh switch with an int
	/// interval, and a flag to hide the display name. Nothing is validated here, so Url may be null
	/// or any text, and AutoRefresh may be any int, including zero or a negative value, whatever
	/// IsAutoRefreshEnabled holds.
	/// </summary>
	[DataContract(Namespace = "")]
    public class RTVWebBrowserSettings
    {
        // Config

        [DataMember(Order = 1)]
        public string Url { get; set; }

        [DataMember(Order = 2)]
        public bool IsAutoRefreshEnabled { get; set; }

        [DataMember(Order = 3)]
        public int AutoRefresh { get; set; }

        // View

        [DataMember(Order = 4)]
        public bool IsHideDisplayName { get; set; }
    }

    // Tool Monitoring ReportType
    [DataContract(Namespace = "")]
    public class EquipmentTMACGridSettings
    {
        // Group : Period
        [DataMember(Order = 1)]
        public int FilterGrouping { get; set; }

        [DataMember(Order = 2)]
        public List<EquipmentSettings> Equipments { get; set; }

        [DataMember(Order = 3)]
        public List<RTVGridColumns> RTVGridColumns { get; set; }

        /// <summary>
        /// A plain int with no range check. The same member exists on EquipmentStatusGridSettings,
        /// where it sits at a different Order.
        /// </summary>
        [DataMember(Order = 4)]
        public int RowHighlighting { get; set; }
        
        [DataMember(Order = 5)]
        public bool IncludeAllEquipment { get; set; }

    }


    /// <summary>
    /// Settings for the alarm Pareto report: grouping, equipment, a report-by choice, selected
    /// types as strings, cumulative and cut-off options, then font, reset interval, legend and
    /// include-all members. Order jumps from 2 to 4, 8 to 13 and 18 to 25, which affects only the
    /// sequence and not the element names.
    /// </summary>
    [DataContract(Namespace = "")]
    public class AlarmParetoSettings
    {
        [DataMember(Order = 1)]
        public int FilterGrouping { get; set; }

        [DataMember(Order = 2)]
        public List<EquipmentSettings> Equipments { get; set; }

        [DataMember(Order = 4)]
        public int ReportBy { get; set; }

        /// <summary>
        /// Held as strings rather than ids. It is null when absent and empty when the element is
        /// present with no items.
        /// </summary>
        [DataMember(Order = 5)]
        public List<string> SelectedTypes { get; set; }

        [DataMember(Order = 6)]
        public int CumulativeId { get; set; }

        [DataMember(Order = 7)]
        public int CutOffId { get; set; }

        /// <summary>
        /// Held as a string, while the downtime Pareto settings use decimal for a member of the
        /// same name. This class stores the text as given, with no parsing, so text that is not a
        /// number is kept unchanged.
        /// </summary>
        [DataMember(Order = 8)]
        public string CutOffPercentage { get; set; }

        [DataMember(Order = 13)]
        public int FontSizeType { get; set; }          // Group : Font Size

        [DataMember(Order = 14)]
        public double FontSize { get; set; }          // Group : Font Size

        [DataMember(Order = 15)]
        public int ResetIntervalType { get; set; }    // Group : Options

        [DataMember(Order = 16)]
        public int ResetIntervalHours { get; set; }    // Group : Options

        [DataMember(Order = 17)]
        public DateTime? ResetIntervalStartTime { get; set; }   // Group : Options

        [DataMember(Order = 18)]
        public int ChartLegend { get; set; }   // Group : Chart Legend

        /// <summary>
        /// Order 25 makes this the last element written, after ChartLegend at 18.
        /// </summary>
        [DataMember(Order = 25)]
        public bool IncludeAllEquipment { get; set; }
    }
}
