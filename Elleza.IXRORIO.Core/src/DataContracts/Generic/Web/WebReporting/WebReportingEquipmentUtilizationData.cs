/*
 * Carries one equipment's utilization figures for a report as preformatted strings: actual and
 * target colours, descriptions, durations and percentages, plus cycle-status, utilization and
 * average durations. UtilizationPerPeriod nests rows of this same type, so one row can hold
 * per-period breakdowns with the same shape. Every member uses EmitDefaultValue false, so null
 * strings, null lists and zero ints are left out of the serialized output.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [DataContract(Namespace = "")]
    [System.Serializable]
    public class WebReportingEquipmentUtilizationData : IWebReportingData
    {
        [DataMember(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }

        /// <summary>
        /// Unlike several other report rows, ShiftNames here is a data member and is serialized.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string ShiftNames { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ActualBackgroundColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ActualForegroundColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ActualDescription { get; set; }

        /// <summary>
        /// Each duration comes as a ...Value string and a display string side by side. Because both
        /// are strings, an empty string is still emitted and only null is dropped.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string ActualDurationValue { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ActualDuration { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ActualPercentage { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string TargetBackgroundColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string TargetForegroundColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string TargetDurationValue { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string TargetDuration { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string TargetPercentage { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string PeriodTitle { get; set; }

        /// <summary>
        /// A PeriodId of 0, like an EquipmentId of 0, equals the int default and is omitted, so
        /// readers must treat a missing value as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int PeriodId { get; set; }

        /// <summary>
        /// Holds child rows of this same type. The nesting depth depends on whoever fills the list,
        /// and a null list is omitted.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<WebReportingEquipmentUtilizationData> UtilizationPerPeriod { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string CycleStatusDurationValue { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string CycleStatusDuration { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string UtilizationDurationValue { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string UtilizationDuration { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string AverageDurationValue { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string AverageDuration { get; set; }
    }
}
