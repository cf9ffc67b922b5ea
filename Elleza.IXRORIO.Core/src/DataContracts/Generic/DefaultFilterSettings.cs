/*
 * Serializable set of default report filter settings covering dates, time zones, shifts,
 * equipment, users, display options and nested section settings. Most strings and arrays start
 * empty rather than null, so code reading a new instance can test their length without a null
 * check. The list-typed members, Period, LastNumberOfPeriod, EquipmentStatusSection and
 * SettingsData have no initializer and start null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{

    /// <summary>
    /// An empty namespace keeps the serialized element names unqualified, so payloads need no
    /// namespace declaration.
    /// </summary>
    [DataContract(Namespace = "")]
    public class DefaultFilterSettings
    {
        [DataMember]
        public string ReportType { get; set; } = string.Empty;

        [DataMember]
        public string StartDateTime { get; set; } = string.Empty;

        [DataMember]
        public string StopDateTime { get; set; } = string.Empty;

        [DataMember]
        public string ClientTimeZone { get; set; } = string.Empty; // Time zone sent from the UI/client

        [DataMember]
        public string TargetTimeZone { get; set; } = string.Empty; // Time zone to display the time in

        [DataMember]
        public string QuickSelect { get; set; } = string.Empty;

        [DataMember]
        public string ShiftGroup { get; set; } = string.Empty;

        /// <summary>
        /// Ids here are held as strings, so callers must parse them before using them as numbers.
        /// </summary>
        [DataMember]
        public string[] ShiftIds { get; set; } = new string[] { };

        [DataMember]
        public string EquipmentGrouping { get; set; } = string.Empty;

        [DataMember]
        public string DisplayGrouping { get; set; } = string.Empty;

        [DataMember]
        public string[] EquipmentIds { get; set; } = new string[] { };

        [DataMember]
        public string[] AdditionalData { get; set; } = new string[] { };

        /// <summary>
        /// Unlike the arrays above, this starts null, so check it before iterating.
        /// </summary>
        [DataMember]
        public List<KeyValueOrdinal> Options { get; set; }

        [DataMember]
        public List<KeyValueData> AdditionalFilters { get; set; }

        [DataMember]
        public string Period { get; set; }

        /// <summary>
        /// This count is held as text, so it must be parsed before any arithmetic.
        /// </summary>
        [DataMember]
        public string LastNumberOfPeriod { get; set; }

        /// <summary>
        /// This dictionary has no DataMember attribute, so serializers that honour the data
        /// contract attributes skip it.
        /// </summary>
        public Dictionary<string, object> SettingsData { get; set; }

        [DataMember]
        public string DynamicallyAddNewEquipment { get; set; } = string.Empty;

        [DataMember]
        public string CycleStatus { get; set; } = string.Empty;

        [DataMember]
        public string PlannedDowntimeStatus { get; set; } = string.Empty;

        [DataMember]
        public string UnplannedDowntimeStatus { get; set; } = string.Empty;

        [DataMember]
        public string PartNumberFilter { get; set; } = string.Empty;

        [DataMember]
        public string WorkOrderFilter { get; set; } = string.Empty;

        [DataMember]
        public DefaultWebEquipmentStatusSectionSettings EquipmentStatusSection { get; set; }

        [DataMember]
        public string Orientation { get;  set; } = string.Empty;

        [DataMember]
        public string Scale { get; set; } = string.Empty;

        [DataMember]
        public string FontSize { get; set; } = string.Empty;

        [DataMember]
        public string Legend { get; set; } = string.Empty;

        [DataMember]
        public string StartDay { get; set; } = string.Empty;

        [DataMember]
        public string[] UserIds { get; set; } = new string[] { };

        [DataMember]
        public string[] UserGroupIds { get; set; } = new string[] { };

        [DataMember]
        public string[] ReportGroupIds { get; set; } = new string[] { };

        /// <summary>
        /// Kept as text and separate from ClientTimeZone, and it starts as an empty string like the
        /// other text settings.
        /// </summary>
        [DataMember]
        public string ClientTimeZoneOffset { get; set; } = "";

        [DataMember]
        public List<KeyValueData> VisualizationSection { get; set; }

        /// <summary>
        /// This is the only nested section created up front, so it is non-null on a new instance,
        /// while EquipmentStatusSection starts null.
        /// </summary>
        [DataMember]
        public DefaultWebResetIntervalSectionSettings ResetIntervalSection { get; set; } = new DefaultWebResetIntervalSectionSettings();
    }
}
