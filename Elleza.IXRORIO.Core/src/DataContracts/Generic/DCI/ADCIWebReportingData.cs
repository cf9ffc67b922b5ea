/*
 * Defines the data contracts for DCI web reporting: an empty base class, a per-program summary, a
 * per-part-run report that holds event data by kind, and the event data container of timeline and
 * summary lists. All use an empty contract namespace, so the serialized elements carry no XML
 * namespace. Every data member sets EmitDefaultValue to false, so null references and zero numbers
 * are left out of the output.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;



namespace Elleza.IXRORIO.Core.DataContracts.Generic.DCI
{
    /// <summary>
    /// Declares no data members; it is a data contract so DCIWebReportingData can derive from it,
    /// since a data contract's base type must also be serializable.
    /// </summary>
    [Serializable()]
	[DataContract(Namespace = "")]
	public class ADCIWebReportingData

    {
        public ADCIWebReportingData(){}
       
  
    }

    /// <summary>
    /// Summarizes one main program on one equipment: when part runs started, how many there were,
    /// and the average operation time, with the start and the average held as strings.
    /// </summary>
    [Serializable()]
	[DataContract(Namespace = "")]
	public class DCIProgramNumberInfoData
	{
		[DataMember(EmitDefaultValue = false)]
		public string EquipmentName { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string MainProgram { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string PartRunStart { get; set; }

        /// <summary>
        /// Because default values are not emitted, a PartRuns of 0 is left out of the output, and a
        /// reader sees no member rather than 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int PartRuns { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string AverageOperationTime { get; set; }

	}

    /// <summary>
    /// One part run of a main program on an equipment, ordered by Ordinal, with a separate
    /// DCIWebReportingEventData for each kind of event.
    /// </summary>
    [Serializable()]
	[DataContract(Namespace = "")]
	public class DCIWebReportingData : ADCIWebReportingData
    {
         [DataMember(EmitDefaultValue = false)]
        public int Ordinal { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string MainProgram { get; set; }

        /// <summary>
        /// Start, end and displayed duration are strings, so any formatting happens before they are
        /// set here.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string PartStartTimeStamp { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string PartEndTimeStamp { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string DurationDisplay { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DCIWebReportingEventData WebReportingEquipmentStatusData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DCIWebReportingEventData WebReportingToolData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DCIWebReportingEventData WebReportingFeedRateOverrideData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DCIWebReportingEventData WebReportingRapidOverrideData { get; set; }

        /// <summary>
        /// Spindle override is the only kind held as a list of event data objects.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<DCIWebReportingEventData> WebReportingSpindleOverrideData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DCIWebReportingEventData WebReportingControllerModeData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DCIWebReportingEventData WebReportingMarkerData { get; set; }
		
    }

    /// <summary>
    /// Holds timeline and summary lists for each kind of event, spindle load and speed trends as
    /// strings, and marker data; members left unset stay null and are omitted.
    /// </summary>
    [Serializable()]
	[DataContract(Namespace = "")]
	public class DCIWebReportingEventData
    {
        [DataMember(EmitDefaultValue = false)]
        public List<WebReportingStatusTimelineData> StatusTimelineData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<WebReportingStatusData> StatusSummaryData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<WebReportingToolTimelineData> ToolTimelineData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<WebReportingToolSummaryData> ToolSummaryData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<WebReportingFeedRateOverrideTimelineData> FeedRateOverrideTimelineData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<WebReportingFeedRateOverrideSummaryData> FeedRateOverrideSummaryData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<WebReportingRapidOverrideTimelineData> RapidOverrideTimelineData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<WebReportingRapidOverrideSummaryData> RapidOverrideSummaryData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<WebReportingSpindleOverrideTimelineData> SpindleOverrideTimelineData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<WebReportingSpindleOverrideSummaryData> SpindleOverrideSummaryData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<string> SpindleLoadsTrendData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<string> SpindleSpeedsTrendData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<WebReportingControllerModeTimelineData> ControllerModeTimelineData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<WebReportingControllerModeSummaryData> ControllerModeSummaryData { get; set; }

        /// <summary>
        /// Marker data is a single object, not a list.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public WebReportingMarkerData MarkerData { get; set; }
    }
}
