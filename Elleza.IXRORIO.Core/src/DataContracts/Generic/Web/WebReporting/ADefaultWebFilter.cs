/*
 * Resets a report's web filter settings to that report's defaults while keeping the saved values
 * that still apply. ApplyDefaultsToWebFilter is the entry point: it copies ReportType, runs the
 * shared overwrites for time frame, shift and equipment grouping, then rebuilds each section by
 * merging the saved section with the default from the matching virtual Default* method. Derived
 * classes supply defaults by overriding those methods. Where a Default* method returns null, the
 * section ends up null. Object sections take defaults only into empty fields. Key-value sections
 * start from the default list and take saved values by key, so only keys in the default survive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{

    [DataContract(Namespace = "")]
    public class ADefaultWebFilter
    {
        /// <summary>
        /// ReportType is the only DataMember, so the computed properties below are not part of the
        /// serialized contract.
        /// </summary>
        [DataMember]
        public virtual string ReportType { get; set; }
        /// <summary>
        /// The three equipment status resource keys all return "General".
        /// </summary>
        public string EquipmentStatusCycleResourceKey
        {
            get { return "General"; }
        }

        public string EquipmentStatusPlannedDowntimeResourceKey
        {
            get { return "General"; }
        }

        public string EquipmentStatusUnplannedDowntimeResourceKey
        {
            get { return "General"; }
        }
       
        public int FontSize
        {
            get
            {
                return 14;
            }
        }

        public string LegendResourceKey
        {
            get
            {
                return "Show";
            }
        }

        public string DurationDisplayFormatValue
        {
            get
            {
                // Always yields "1", which DefaultVisualizationSection stores under the
                // DurationDisplayFormat key.
                return 1.ToString();
            }
        }

        public string DataTypeLabelsKey
        {
            get
            {
                return "Hide";
            }
        }

        public string OrientationResourceKey
        {
            get
            {
                return "Vertical";
            }
        }

        public string ScaleLabelResourceKey
        {
            get
            {
                return "AutomaticallyCalculate";
            }
        }

        /// <summary>
        /// Each get builds a new list, so callers may change the result without affecting later
        /// reads.
        /// </summary>
        public List<string> QuickSelectWeeksPerPeriod {
            get
            {
                return lastNumberOfWeekOptions();
            }
        }

        public List<string> QuickSelectDaysPerPeriod
        {
            get
            {
                return lastNumberOfDayOptions();
            }
        }

        /// <summary>
        /// Produces 32 entries: "Custom", the Today and Yesterday enum names, then "2" through
        /// "30".
        /// </summary>
        private List<string> lastNumberOfDayOptions()
        {
            var dayOptions = new List<string>() { "Custom", QuickSelectDate.Today.ToString(), QuickSelectDate.Yesterday.ToString() };
            // Starts at 2 because the entries for today and yesterday already cover the first two
            // days.
            for (int i = 2; i <= 30; i++)
            {
                dayOptions.Add(i.ToString());
            }
            return dayOptions;
        }

        /// <summary>
        /// Produces 54 entries: "Custom", the This_Week and Last_Week enum names, then "2" through
        /// "52".
        /// </summary>
        private List<string> lastNumberOfWeekOptions()
        {
            var weekOptions = new List<string>() { "Custom", QuickSelectDate.This_Week.ToString(), QuickSelectDate.Last_Week.ToString() };
            for (int i = 2; i <= 52; i++)
            {
                weekOptions.Add(i.ToString());
            }
            return weekOptions;
        }        

        /// <summary>
        /// Mutates the passed settings in place and replaces each section reference with the merge
        /// result, which may be the default object itself or null.
        /// </summary>
        public virtual void ApplyDefaultsToWebFilter(DefaultFilterWebSettings pReportWebFilter)
        {
            //reset values based on current context chart == this derived class. Happens when changing reports
            pReportWebFilter.ReportType = this.ReportType;
            // Must run after ReportType is assigned, because the equipment step parses
            // pReportWebFilter.ReportType to choose the grouping.
            ApplyOverwriteDefaultSharedFilterSection(pReportWebFilter);
            // Each section follows the same pattern: the saved section and a freshly built default
            // go into a merge, and the result replaces the section.
            pReportWebFilter.EquipmentStatusSection = ApplyDefaultFilterToEquipmentStatusSection(pReportWebFilter.EquipmentStatusSection, DefaultEquipmentStatusSection());
            pReportWebFilter.PartNumberSection = ApplyDefaultFilterToPartNumberSection(pReportWebFilter.PartNumberSection, DefaultPartNumberSection());
            pReportWebFilter.WorkOrderSection = ApplyDefaultFilterToWorkOrderSection(pReportWebFilter.WorkOrderSection, DefaultWorkOrderSection());
            pReportWebFilter.VisualizationSection = ApplyDefaultFilterToVisualizationSection(pReportWebFilter.VisualizationSection, DefaultVisualizationSection());
            pReportWebFilter.FilterSection = ApplyDefaultFilterToFilterSection(pReportWebFilter.FilterSection, DefaultFilterSection());
            pReportWebFilter.OptionsSection = ApplyDefaultFilterToOptionsSection(pReportWebFilter.OptionsSection, DefaultOptionsSection());
            pReportWebFilter.DownloadSection = ApplyDefaultFilterToDownloadSection(pReportWebFilter.DownloadSection, DefaultDownloadSection());
            pReportWebFilter.UserSection = ApplyDefaultFilterToUserSection(pReportWebFilter.UserSection, DefaultUserSection());
            // Unlike the other sections, this merge receives the whole settings object and reads
            // ColumnsSection from it.
            pReportWebFilter.ColumnsSection = ApplyDefaultFilterToRTLColumnSection(pReportWebFilter, DefaultRTLColumnSection());
            // The display settings merge is static and calls the key-value merge directly, so it
            // cannot be overridden per report.
            pReportWebFilter.DisplaySettingsSection = ApplyDefaultFilterToDisplaySettingsSection(pReportWebFilter.DisplaySettingsSection, DefaultDisplaySettingsSection());
        }
        

        /// <summary>
        /// Runs the time frame, shift and equipment overwrites in that order.
        /// </summary>
        internal void ApplyOverwriteDefaultSharedFilterSection(DefaultFilterWebSettings pReportWebFilter)
        {
            ApplyOverwriteDefaultSharedFilterTimeFrameSection(pReportWebFilter);
            ApplyOverwriteDefaultSharedFilterShiftSection(pReportWebFilter);
            ApplyOverwriteDefaultSharedFilterEquipmentSection(pReportWebFilter);
        }

        /// <summary>
        /// Needs a non-null TimeFrameSection, since it reads and writes its members without a null
        /// check.
        /// </summary>
        public virtual void ApplyOverwriteDefaultSharedFilterTimeFrameSection(DefaultFilterWebSettings pReportWebFilter)
        {
            //none of the values can be none on a new session, forcing it back from db values if it happens to be.
            if (string.IsNullOrEmpty(pReportWebFilter.TimeFrameSection.QuickSelect) || pReportWebFilter.TimeFrameSection.QuickSelect == QuickSelectInterval.None.ToString())
            {
                //none of these options are saved in the db.. resetting these values to none
                //Specific Date will automatically set the database values , and then once changing, the logged in user will get thier stored values.
                if (!string.IsNullOrEmpty(pReportWebFilter.TimeFrameSection.QuickSelectInterval))
                {
                    // Only the Days and Weeks intervals are reset to None here; any other interval
                    // is left as it is.
                    if (pReportWebFilter.TimeFrameSection.QuickSelectInterval.Equals(QuickSelectInterval.Days.ToString()))
                    {
                        pReportWebFilter.TimeFrameSection.QuickSelectInterval = QuickSelectInterval.None.ToString();
                    }
                }
                if (!string.IsNullOrEmpty(pReportWebFilter.TimeFrameSection.QuickSelectInterval))
                {
                    if (pReportWebFilter.TimeFrameSection.QuickSelectInterval.Equals(QuickSelectInterval.Weeks.ToString()))
                    {
                        pReportWebFilter.TimeFrameSection.QuickSelectInterval = QuickSelectInterval.None.ToString();
                    }
                }
            }
            //there are custom date values for some of the quick select options making it equal to null is necessary
            pReportWebFilter.TimeFrameSection.Period = null;
            // Period and LastNumberOfPeriod are cleared on every call, whether or not the quick
            // select branch ran.
            pReportWebFilter.TimeFrameSection.LastNumberOfPeriod = null;

        }

        /// <summary>
        /// The base default is null, so unless a derived class overrides this, the equipment status
        /// section becomes null.
        /// </summary>
        public virtual DefaultWebEquipmentStatusSectionSettings DefaultEquipmentStatusSection()
        {
            return null;
        }

        /// <summary>
        /// An empty hook that derived reports can override to adjust shift settings.
        /// </summary>
        public virtual void ApplyOverwriteDefaultSharedFilterShiftSection(DefaultFilterWebSettings pReportWebFilter)
        {
        }

        /// <summary>
        /// Enum.Parse is case-sensitive here and throws if ReportType is null or is not an ECharts
        /// member name or number.
        /// </summary>
        public virtual void ApplyOverwriteDefaultSharedFilterEquipmentSection(DefaultFilterWebSettings pReportWebFilter)
        {
            switch ((ECharts)Enum.Parse(typeof(ECharts), pReportWebFilter.ReportType))
            {
                case ECharts.Equipment_Status_Summary:
                case ECharts.Equipment_Status_Detail_Report:
                case ECharts.Equipment_Status_Summary_Report:
                case ECharts.Equipment_Status_Per_Period_Report:
                case ECharts.Equipment_Status_Downtime_Summary:
                case ECharts.Data_Entry_Notes_Report:
                case ECharts.Modified_Data_Report:
                case ECharts.Modified_Part_Counts_Data_Report:
                case ECharts.Equipment_Status_Summary_Per_Period:
                case ECharts.Average_Operation_Time_Report:
                case ECharts.Operation_Time_Report:
                case ECharts.Message_Report:
                case ECharts.OEE_Per_Period_Report:
                case ECharts.Scheduled_Downtime_Report:
                case ECharts.Equipment_Status_Downtime_Detail:
                case ECharts.Export_To_Excel_Equipment_Status_Detail:
                case ECharts.Export_To_Excel_Downtime_By_Shift:
                case ECharts.Summation_List_View:
                    // These reports get equipment/user/user-group grouping and
                    // equipment/equipment-group grouping for both user and company groups.
                    WebFilterHelper.SetWebFilterDisplayGrouping(pReportWebFilter, GroupingEquipment.EquipmentUserUserGroup, GroupingUserGroups.EquipmentEquipmentGroup, GroupingCompanyGroups.EquipmentEquipmentGroup);
                    break;
                case ECharts.Equipment_Status_Timeline:
                case ECharts.General_List_Report:
                case ECharts.History_List_Report:
                case ECharts.Equipment_Status_Downtime_Pareto:
                case ECharts.Export_To_Excel:
                case ECharts.Export_To_Excel_Part_Counts:
                case ECharts.Export_To_Excel_Custom_Variables:
                case ECharts.Scrap_Pareto:
                case ECharts.Equipment_Status_Timeline_Per_Period:
                case ECharts.Operation_Time:
                case ECharts.Alarm_Pareto:
                case ECharts.Alarm_Detail:
                case ECharts.Alarm_Summary_Report:
                case ECharts.Alarm_Detail_Report:
                case ECharts.Export_To_Excel_Part_Count_By_Shift:
                case ECharts.Export_To_Excel_Equipment_Status_Per_Day:
                case ECharts.Export_To_Excel_Parts_Per_Hour:
                case ECharts.Export_To_Excel_Connectivity_Health:
                case ECharts.Export_To_Excel_Program_Numbers:
                case ECharts.Export_To_Excel_Part_Numbers:
                case ECharts.Export_To_Excel_User_Event:
                case ECharts.Export_To_Excel_Alarm_Status:
                case ECharts.Export_To_Excel_Work_Order_Operation:
                case ECharts.Export_To_Excel_Work_Order_Summary:
                case ECharts.Equipment_Status_Timeline_With_Connectivity:
                case ECharts.Timeline:
                case ECharts.Export_To_Excel_Efficiency_To_Date:
                case ECharts.Export_To_Excel_Work_Order_User_Status:
                    // These reports get no display grouping for any of the three grouping kinds.
                    WebFilterHelper.SetWebFilterDisplayGrouping(pReportWebFilter, GroupingEquipment.None, GroupingUserGroups.None, GroupingCompanyGroups.None);
                    break;
                case ECharts.Machine_Status_Trend:
                case ECharts.Metric_Target_Utilization:
                case ECharts.RTV_Equipment_Status_Grid:
                case ECharts.Custom_Variables_Plot:
                case ECharts.Custom_Variables_Histogram:
                case ECharts.Equipment_OEE_Summary:
                case ECharts.Metric_Target_Utilization_Per_Period:
                case ECharts.Export_To_Excel_Operation_Time:
                case ECharts.Export_To_Excel_Utilization_By_Shift:
                case ECharts.Metric_Target_Utilization_Trend:
                    // These reports get no equipment grouping, but equipment/equipment-group
                    // grouping for user and company groups.
                    WebFilterHelper.SetWebFilterDisplayGrouping(pReportWebFilter, GroupingEquipment.None, GroupingUserGroups.EquipmentEquipmentGroup, GroupingCompanyGroups.EquipmentEquipmentGroup);
                    break;
                case ECharts.Part_Counts:
                case ECharts.Part_Counts_Report:
                    // Part count reports add part number to each of the three groupings.
                    WebFilterHelper.SetWebFilterDisplayGrouping(pReportWebFilter, GroupingEquipment.EquipmentUserUserGroupPartNumber, GroupingUserGroups.EquipmentEquipmentGroupPartNumber, GroupingCompanyGroups.EquipmentEquipmentGroupPartNumber);
                    break;
                case ECharts.Part_Counts_Per_Day_Per_Shift:
                    // Equipment grouping omits part number here, while user and company groups
                    // include it.
                    WebFilterHelper.SetWebFilterDisplayGrouping(pReportWebFilter, GroupingEquipment.EquipmentUserUserGroup, GroupingUserGroups.EquipmentEquipmentGroupPartNumber, GroupingCompanyGroups.EquipmentEquipmentGroupPartNumber);
                    break;
                case ECharts.Equipment_Status_Downtime_Summary_Report:
                    // This report uses the grouping variants whose names end in None.
                    WebFilterHelper.SetWebFilterDisplayGrouping(pReportWebFilter, GroupingEquipment.EquipmentNone, GroupingUserGroups.EquipmentEquipmentGroupNone, GroupingCompanyGroups.EquipmentEquipmentGroupNone);
                    break;
                default:
                    // Any chart type not listed above stops the whole default-apply pass with an
                    // exception, so a new ECharts member needs a case here.
                    throw new Exception("No Chart Type defined for ApplyOverwriteDefaultSharedFilterEquipmentSection Web Filter");
            }
        }


        public virtual DefaultWebPartNumberSectionSettings DefaultPartNumberSection()
        {
            return null;
        }

        public virtual DefaultWebWorkOrderSectionSettings DefaultWorkOrderSection()
        {
            return null;
        }       

        public virtual List<KeyValueData> DefaultFilterSection()
        {
            return null;
        }

        public virtual List<KeyValueData> DefaultOptionsSection()
        {
            return null;
        }

        /// <summary>
        /// Builds a new list on every call, which matters because the key-value merge writes saved
        /// values straight into these default entries.
        /// </summary>
        public virtual List<KeyValueData> DefaultVisualizationSection()
        {
            return new List<KeyValueData>
                       {
                           new KeyValueData {Key = "DurationDisplayFormat", Value = DurationDisplayFormatValue},
                           new KeyValueData {Key = "ShowLabels", Value = ShowHideStatus.Hide.ToString()},
                           new KeyValueData {Key = "ValueAsPercent", Value = ShowHideStatus.Show.ToString()},
                           new KeyValueData {Key = "PopUpData", Value = ShowHideStatus.Show.ToString()},
                       };

        }

        public virtual DefaultWebDownloadSectionSettings DefaultDownloadSection()
        {
            return null;
        }

        public virtual DefaultWebUserSectionSettings DefaultUserSection()
        {
            return null;
        }

        /// <summary>
        /// The empty title and description entries give saved values a key to match, because the
        /// merge drops keys missing from the default list.
        /// </summary>
        public virtual List<KeyValueData> DefaultDisplaySettingsSection()
        {
            return new List<KeyValueData>
                       {
                           new KeyValueData {Key = "ChartTitle", Value = ""},
                           new KeyValueData {Key = "ChartDescription", Value = ""},
                           new KeyValueData {Key = "SettingType", Value = "UserDXWeb"}
                       };
        }

        public virtual List<KeyValueOrdinal> DefaultRTLColumnSection()
        {
            return null;
        }


        #region Apply Default Filter to Web Filter Sections

        /// <summary>
        /// Returns null when there is no default and returns the default object when nothing was
        /// saved; otherwise it fills the saved section in place.
        /// </summary>
        public virtual DefaultWebEquipmentStatusSectionSettings ApplyDefaultFilterToEquipmentStatusSection(
            DefaultWebEquipmentStatusSectionSettings pDefaultWebFilterSection,
            DefaultWebEquipmentStatusSectionSettings pDefaultWebFilterEquipmentStatus)
        {
            if (pDefaultWebFilterEquipmentStatus == null) { return pDefaultWebFilterEquipmentStatus; }

            if (pDefaultWebFilterSection == null) { return pDefaultWebFilterEquipmentStatus; }

            // A planned downtime status other than exactly "General" or "Specific" counts as
            // invalid and is cleared so that the default fills it next; for example, a saved
            // "Other" becomes the default's value.
            if (string.IsNullOrEmpty(pDefaultWebFilterSection.PlannedDowntimeStatus) || (pDefaultWebFilterSection.PlannedDowntimeStatus != EquipmentStatuses.General.ToString() && pDefaultWebFilterSection.PlannedDowntimeStatus != EquipmentStatuses.Specific.ToString()))
            {
                pDefaultWebFilterSection.PlannedDowntimeStatus = null;
            }

            if (string.IsNullOrEmpty(pDefaultWebFilterSection.UnplannedDowntimeStatus) || (pDefaultWebFilterSection.UnplannedDowntimeStatus != EquipmentStatuses.General.ToString() && pDefaultWebFilterSection.UnplannedDowntimeStatus != EquipmentStatuses.Specific.ToString()))
            {
                pDefaultWebFilterSection.UnplannedDowntimeStatus = null;
            }

            // CycleStatus is not checked against allowed values; only an empty value is replaced.
            if (string.IsNullOrEmpty(pDefaultWebFilterSection.CycleStatus))
            {
                pDefaultWebFilterSection.CycleStatus = pDefaultWebFilterEquipmentStatus.CycleStatus;
            }

            if (string.IsNullOrEmpty(pDefaultWebFilterSection.PlannedDowntimeStatus))
            {
                pDefaultWebFilterSection.PlannedDowntimeStatus = pDefaultWebFilterEquipmentStatus.PlannedDowntimeStatus;
            }

            if (string.IsNullOrEmpty(pDefaultWebFilterSection.UnplannedDowntimeStatus))
            {
                pDefaultWebFilterSection.UnplannedDowntimeStatus = pDefaultWebFilterEquipmentStatus.UnplannedDowntimeStatus;
            }
            return pDefaultWebFilterSection;

        }

        /// <summary>
        /// Only null fields are replaced, so a saved but empty id collection is kept rather than
        /// replaced by the default.
        /// </summary>
        private DefaultWebUserSectionSettings ApplyDefaultFilterToUserSection(DefaultWebUserSectionSettings pDefaultWebFilterSection, DefaultWebUserSectionSettings pDefaultWebFilterUserSection)
        {
            if (pDefaultWebFilterUserSection == null) { return pDefaultWebFilterUserSection; }

            if (pDefaultWebFilterSection == null) { return pDefaultWebFilterUserSection; }

            if (pDefaultWebFilterSection.UserGroupIds == null)
            {
                pDefaultWebFilterSection.UserGroupIds = pDefaultWebFilterUserSection.UserGroupIds;
            }

            if (pDefaultWebFilterSection.UserIds == null)
            {
                pDefaultWebFilterSection.UserIds = pDefaultWebFilterUserSection.UserIds;
            }
            return pDefaultWebFilterSection;

        }

        /// <summary>
        /// Fills an empty PartNumberFilter or PartNumberList from the default; non-empty saved
        /// values win.
        /// </summary>
        private DefaultWebPartNumberSectionSettings ApplyDefaultFilterToPartNumberSection(
            DefaultWebPartNumberSectionSettings pDefaultWebFilterSection,
            DefaultWebPartNumberSectionSettings pDefaultWebFilterEquipmentStatus)
        {
            if (pDefaultWebFilterEquipmentStatus == null) { return pDefaultWebFilterEquipmentStatus; }

            if (pDefaultWebFilterSection == null) { return pDefaultWebFilterEquipmentStatus; }
            if (string.IsNullOrEmpty(pDefaultWebFilterSection.PartNumberFilter))
            {
                pDefaultWebFilterSection.PartNumberFilter = pDefaultWebFilterEquipmentStatus.PartNumberFilter;
            }

            if (string.IsNullOrEmpty(pDefaultWebFilterSection.PartNumberList))
            {
                pDefaultWebFilterSection.PartNumberList = pDefaultWebFilterEquipmentStatus.PartNumberList;
            }
            return pDefaultWebFilterSection;

        }

        /// <summary>
        /// Only WorkOrderFilter is merged; other members of the saved section are returned
        /// unchanged.
        /// </summary>
        private DefaultWebWorkOrderSectionSettings ApplyDefaultFilterToWorkOrderSection(
            DefaultWebWorkOrderSectionSettings pDefaultWebFilterSection,
            DefaultWebWorkOrderSectionSettings pDefaultWebFilterEquipmentStatus)
        {
            if (pDefaultWebFilterEquipmentStatus == null) { return pDefaultWebFilterEquipmentStatus; }

            if (pDefaultWebFilterSection == null) { return pDefaultWebFilterEquipmentStatus; }
            if (string.IsNullOrEmpty(pDefaultWebFilterSection.WorkOrderFilter))
            {
                pDefaultWebFilterSection.WorkOrderFilter = pDefaultWebFilterEquipmentStatus.WorkOrderFilter;
            }            
            return pDefaultWebFilterSection;

        }

        /// <summary>
        /// A missing saved list yields the default list; a missing default yields null even if
        /// values were saved.
        /// </summary>
        public virtual List<KeyValueData> ApplyDefaultFilterToVisualizationSection(List<KeyValueData> pReportFilterOptions, List<KeyValueData> pDefaultWebFilterOptions)
        {
            if (pReportFilterOptions == null) { return pDefaultWebFilterOptions; }
            if (pDefaultWebFilterOptions == null) { return pDefaultWebFilterOptions; }
            return ApplyDefaultFiltersToKeyValueDataSection(pReportFilterOptions, pDefaultWebFilterOptions);
        }

        public virtual List<KeyValueData> ApplyDefaultFilterToFilterSection(List<KeyValueData> pReportFilterOptions, List<KeyValueData> pDefaultWebFilterOptions)
        {
            if (pReportFilterOptions == null) { return pDefaultWebFilterOptions; }
            if (pDefaultWebFilterOptions == null) { return pDefaultWebFilterOptions; }
            return ApplyDefaultFiltersToKeyValueDataSection(pReportFilterOptions, pDefaultWebFilterOptions);
        }

        public virtual List<KeyValueData> ApplyDefaultFilterToOptionsSection(List<KeyValueData> pReportOptionsSection, List<KeyValueData> pDefaultWebFilterOptions)
        {
            if (pReportOptionsSection == null) { return pDefaultWebFilterOptions; }
            if (pDefaultWebFilterOptions == null) { return pDefaultWebFilterOptions; }
            return ApplyDefaultFiltersToKeyValueDataSection(pReportOptionsSection, pDefaultWebFilterOptions);
        }

        /// <summary>
        /// pReportWebFilter must be non-null, because its ColumnsSection is read before any check.
        /// </summary>
        public virtual List<KeyValueOrdinal> ApplyDefaultFilterToRTLColumnSection(DefaultFilterWebSettings pReportWebFilter, List<KeyValueOrdinal> pDefaultWebFilterOptions)
        {
            if (pReportWebFilter.ColumnsSection == null) { return pDefaultWebFilterOptions; }
            if (pDefaultWebFilterOptions == null) { return pDefaultWebFilterOptions; }
            var columns = ApplyDefaultFiltersToKeyOrdinalDataSection(pReportWebFilter.ColumnsSection, pDefaultWebFilterOptions);
            // The merged columns pass through the sorting hook, which derived classes can override
            // to reorder by Ordinal.
            columns = ApplySortingToFilterOptions(columns);
            return columns;
        }

        /// <summary>
        /// The base implementation returns the list unchanged.
        /// </summary>
        public virtual List<KeyValueOrdinal> ApplySortingToFilterOptions(List<KeyValueOrdinal> pDefaultFilterOptions)
        {
            return pDefaultFilterOptions;
        }

        public static List<KeyValueData> ApplyDefaultFilterToDisplaySettingsSection(List<KeyValueData> pReportFilterOptions, List<KeyValueData> pDefaultWebFilterOptions)
        {
            return ApplyDefaultFiltersToKeyValueDataSection(pReportFilterOptions, pDefaultWebFilterOptions);
        }

        /// <summary>
        /// Walks the default list and overwrites a default value with the saved one by key,
        /// returning the default list itself. Saved keys that have no default entry are dropped.
        /// </summary>
        public static List<KeyValueData> ApplyDefaultFiltersToKeyValueDataSection(List<KeyValueData> pReportFilterOptions,
        List<KeyValueData> pDefaultWebFilterOptions, bool pAllowEmptySavedValue = false)
        {
            if (pDefaultWebFilterOptions == null) { return pDefaultWebFilterOptions; }
            if (pReportFilterOptions == null) { return pDefaultWebFilterOptions; }
            foreach (var kvpDefaultFilterOption in pDefaultWebFilterOptions)
            {
                // The key match is case-sensitive and takes the first saved entry with that key,
                // so later duplicates are ignored.
                var reportFilter = pReportFilterOptions.FirstOrDefault(x => x.Key == kvpDefaultFilterOption.Key);
                if (reportFilter != null)
                {
                    // Null values are treated as empty strings here, so a null on one side and ""
                    // on the other count as equal.
                    var reportFilterOptionValue = reportFilter.Value ?? string.Empty;
                    var defaultFilterOptionValue = kvpDefaultFilterOption.Value ?? string.Empty;
                    // Values that differ only in case keep the default, and an empty saved value
                    // is ignored unless pAllowEmptySavedValue is true. For example, default "Hide"
                    // against saved "hide" stays "Hide", saved "Show" becomes "Show", and saved ""
                    // stays "Hide".
                    if (!reportFilterOptionValue.ToUpperInvariant().Equals(defaultFilterOptionValue.ToUpperInvariant()) && (!string.IsNullOrEmpty(reportFilterOptionValue) | pAllowEmptySavedValue))
                    {
                        //dont want to clone this value if it was not saved..Checks can be made for this in the consuming code. usersettings.optionsSection.saved();
                        kvpDefaultFilterOption.Value = reportFilter.Value;
                    }
                }
            }
            // Returns the mutated default list, not the saved one.
            return pDefaultWebFilterOptions;
        }

        /// <summary>
        /// Works like the key-value merge but also takes the saved Ordinal, and it has no
        /// empty-value guard.
        /// </summary>
        public static List<KeyValueOrdinal> ApplyDefaultFiltersToKeyOrdinalDataSection(List<KeyValueOrdinal> pReportFilterOptions, List<KeyValueOrdinal> pDefaultWebFilterOptions, bool pAllowEmptySavedValue = false)
        {
            if (pDefaultWebFilterOptions == null) { return pDefaultWebFilterOptions; }
            if (pReportFilterOptions == null) { return pDefaultWebFilterOptions; }
            foreach (var kvpDefaultFilterOption in pDefaultWebFilterOptions)
            {
                var reportFilter = pReportFilterOptions.FirstOrDefault(x => x.Key == kvpDefaultFilterOption.Key);
                if (reportFilter != null)
                {
                    var reportFilterOptionValue = reportFilter.Value ?? string.Empty;
                    var defaultFilterOptionValue = kvpDefaultFilterOption.Value ?? string.Empty;

                    // Unlike the key-value merge, an empty or null saved value replaces a
                    // non-empty default here, whatever pAllowEmptySavedValue is.
                    if (!reportFilterOptionValue.ToUpperInvariant().Equals(defaultFilterOptionValue.ToUpperInvariant()))
                    {
                        kvpDefaultFilterOption.Value = reportFilter.Value;
                    }

                    // Copying the saved Ordinal keeps the user's column order, which the sorting
                    // hook can then act on.
                    if (reportFilter.Ordinal != kvpDefaultFilterOption.Ordinal)
                    {
                        kvpDefaultFilterOption.Ordinal = reportFilter.Ordinal;
                    }
                }
            }
            return pDefaultWebFilterOptions;
        }

        /// <summary>
        /// Each of the three location fields takes the default only when its saved value is null or
        /// empty.
        /// </summary>
        private DefaultWebDownloadSectionSettings ApplyDefaultFilterToDownloadSection(DefaultWebDownloadSectionSettings pDefaultWebFilterSection,
            DefaultWebDownloadSectionSettings pDefaultWebFilter)
        {
            if (pDefaultWebFilter == null) { return pDefaultWebFilter; }

            if (pDefaultWebFilterSection == null) { return pDefaultWebFilter; }

            if (string.IsNullOrEmpty(pDefaultWebFilterSection.DefaultDownloadLocation))
            {
                pDefaultWebFilterSection.DefaultDownloadLocation = pDefaultWebFilter.DefaultDownloadLocation;
            }

            if (string.IsNullOrEmpty(pDefaultWebFilterSection.DownloadLocation))
            {
                pDefaultWebFilterSection.DownloadLocation = pDefaultWebFilter.DownloadLocation;
            }

            if (string.IsNullOrEmpty(pDefaultWebFilterSection.SaveAsTheDefaultLocation))
            {
                pDefaultWebFilterSection.SaveAsTheDefaultLocation = pDefaultWebFilter.SaveAsTheDefaultLocation;
            }
            return pDefaultWebFilterSection;
        }
        #endregion

    }
}
