/*
 * Declares the data contracts of a web report's saved filter, with each section a class of
 * optional text values. DefaultFilterWebSettings adds the report's own sections to the inherited
 * shared ones, and DefaultWebSettingsContainer pairs the shared ones with a user section. Every
 * member is a reference type marked EmitDefaultValue = false, so a DataContractSerializer (as in
 * ToXml) writes only the sections and values that are set, and FromXml leaves the rest null. No
 * member has an Order, so in each class the serializer writes the members in alphabetical order,
 * after those of the base class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    /// <summary>
    /// The saved filter of a web report: the shared sections (time frame, shift, equipment) and
    /// the report's own sections.
    /// </summary>
    [DataContract(Namespace = "")]
    public class DefaultFilterWebSettings : ADefaultShareWebFilter
    {
        /// <summary>
        /// A section object that is set but empty is still written as an empty element, and only
        /// null drops it, so readers must test a section for null before reading its values.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DefaultWebEquipmentStatusSectionSettings EquipmentStatusSection { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public DefaultWebPartNumberSectionSettings PartNumberSection { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public DefaultWebWorkOrderSectionSettings WorkOrderSection { get; set; }
        /// <summary>
        /// A null list is left out, but an empty list is written as an empty element and comes back
        /// empty, so null and empty stay distinct after a round trip.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<KeyValueData> VisualizationSection { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<KeyValueData> FilterSection { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<KeyValueData> OptionsSection { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public DefaultWebDownloadSectionSettings DownloadSection { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public DefaultWebUserSectionSettings UserSection { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<KeyValueOrdinal> ColumnsSection { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<KeyValueData> DisplaySettingsSection { get; set; }
    }

    /// <summary>
    /// The shared sections of a saved filter together with its user section.
    /// </summary>
    [DataContract(Namespace = "")]
    public class DefaultWebSettingsContainer : ADefaultSharedWebSettingsContainer
    {
        /// <summary>
        /// The filter class above has its own UserSection of the same type; the two are separate
        /// members and nothing here copies one into the other.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DefaultWebUserSectionSettings UserSection { get; set; }
    }

    /// <summary>
    /// Start and stop are milliseconds since 1970-01-01 as text; QuickSelectInterval and
    /// QuickSelect name the chosen interval and its value.
    /// </summary>
    [DataContract(Namespace = "")]
    public class DefaultWebTimeFrameSectionSettings
    {
        /// <summary>
        /// All values are kept as text and parsed by the code that reads them; for example, a start
        /// of "0" and a stop of "3600000" span one hour.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string StartDateTime { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string StopDateTime { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string StartDay { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string StopDay { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string QuickSelectInterval { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string QuickSelect { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Period { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string LastNumberOfPeriod { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string IncludeCurrentPeriod { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ClientTimeZone { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string TargetTimeZone { get; set; }
    }

    /// <summary>
    /// ShiftIds is written as an array element holding one string element per id, while the other
    /// members are single strings.
    /// </summary>
    [DataContract(Namespace = "")]
    public class DefaultWebShiftSectionSettings
    {
        [DataMember(EmitDefaultValue = false)]
        public string ShiftGroup { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ShiftGroupId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string[] ShiftIds { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ShiftIdsFilter { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ShiftMappingFilter { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string GroupByShift { get; set; }
    }

    /// <summary>
    /// Group ids and user ids are arrays, each beside a filter string; a null array is left out,
    /// while an empty array is written as an empty element.
    /// </summary>
    [DataContract(Namespace = "")]
    public class DefaultWebUserSectionSettings
    {
        [DataMember(EmitDefaultValue = false)]
        public string[] UserGroupIds { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string UserGroupIdsFilter { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string[] UserIds { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string UserIdsFilter { get; set; }
    }

    [DataContract(Namespace = "")]
    public class DefaultWebEquipmentStatusSectionSettings
    {
        [DataMember(EmitDefaultValue = false)]
        public string CycleStatus { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string PlannedDowntimeStatus { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string UnplannedDowntimeStatus { get; set; }
    }

    [DataContract(Namespace = "")]
    public class DefaultWebPartNumberSectionSettings
    {
        [DataMember(EmitDefaultValue = false)]
        public string PartNumberFilter { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string PartNumberList { get; set; }
    }

    [DataContract(Namespace = "")]
    public class DefaultWebWorkOrderSectionSettings
    {
        [DataMember(EmitDefaultValue = false)]
        public string WorkOrderFilter { get; set; }
    }

    /// <summary>
    /// Has no members, so when set it is written as an empty element and read back as an empty
    /// object.
    /// </summary>
    [DataContract(Namespace = "")]
    public class DefaultWebResetIntervalSectionSettings
    {
    }
}
