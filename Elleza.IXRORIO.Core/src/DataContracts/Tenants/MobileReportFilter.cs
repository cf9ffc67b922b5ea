using System;
using System.Collections.Generic;
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    /// <summary>
    /// Report request from the mobile client; the selection lists are passed as single strings, not
    /// collections.
    /// </summary>
    public class MobileReportFilter
    {
        /// <summary>
        /// Report Type: Total or Individual
        /// </summary>
        public string ReportType { get; set; }
        /// <summary>
        /// Start Date for the Report Period
        /// </summary>
        public string StartDateTime { get; set; }
        /// <summary>
        /// End Date for the Report Period
        /// </summary>
        public string StopDateTime { get; set; }
        /// <summary>
        /// TimeZone of the Client.
        /// </summary>
        public string ClientTimeZoneId { get; set; }
        /// <summary>
        /// TimeZone offset of the Client.
        /// </summary>
        public string ClientTimeZoneOffset { get; set; }
        /// <summary>
        /// Is DayLight Saving ON.
        /// </summary>
        public bool ClientIsDaylightSavingsTime { get; set; }
        /// <summary>
        /// Display Grouping
        /// </summary>
        public int DisplayGrouping { get; set; }
        /// <summary>
        /// Selected Equipment List
        /// </summary>
        public string EquipmentsList { get; set; }
        /// <summary>
        /// Selected Part Number List
        /// </summary>
        public string PartNumbersList { get; set; }
        /// <summary>
        /// Selected Report Group List
        /// </summary>
        public string ReportGroupsList { get; set; }
        /// <summary>
        /// Selected Cycle Status
        /// </summary>
        public string CycleStatus { get; set; }
        /// <summary>
        /// List of Cycle Specific Status
        /// </summary>
        public string CycleSpecificList { get; set; }
        /// <summary>
        /// Select all Specific Status Flag
        /// </summary>
        public bool AllSpecificStatus { get; set; }
        /// <summary>
        /// Selected General Status
        /// </summary>
        public string SelectedGeneralStatus { get; set; }
        /// <summary>
        /// Selected Specific Status
        /// </summary>
        public string SelectedSpecificStatus { get; set; }
        /// <summary>
        /// Planned Downtime Status
        /// </summary>
        public string PlannedDowntimeStatus { get; set; }
        /// <summary>
        /// List of Planned Downtime Status
        /// </summary>
        public string PlannedDowntimeSpecificList { get; set; }
        /// <summary>
        /// Select all Planned Downtime Status Flag
        /// </summary>
        public bool AllPlannedDowntimeSpecificStatus { get; set; }
        /// <summary>
        /// Unplanned Downtime Status
        /// </summary>
        public string UnplannedDowntimeStatus { get; set; }
        /// <summary>
        /// List of Unplanned Downtime Status
        /// </summary>
        public string UnplannedDowntimeSpecificList { get; set; }
        /// <summary>
        /// Select List of Unplanned Downtime Status Flag
        /// </summary>
        public bool AllUnplannedDowntimeSpecificStatus { get; set; }
        /// <summary>
        /// Chart Width
        /// </summary>
        public int ChartWidth { get; set; }
        /// <summary>
        /// Chart Height
        /// </summary>
        public int ChartHeight { get; set; }
        /// <summary>
        /// Second Chart Width
        /// </summary>
        public int ChartWidth1 { get; set; }
        /// <summary>
        /// Second Chart Height
        /// </summary>
        public int ChartHeight1 { get; set; }
        /// <summary>
        /// Flag to enable return of data which is used to draw charts.
        /// </summary>
        public bool ReturnSetData { get; set; }
        /// <summary>
        /// Chart Date
        /// </summary>
        public string ChartDate { get; set; }
    }
}
