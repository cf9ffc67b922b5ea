/*
 * Holds one equipment's OEE summary row for a web report. It carries availability, performance,
 * quality and OEE as strings, each with a target, plus a background and foreground color for each
 * figure. The type has no logic of its own: whatever builds it sets every string, and the reader
 * receives them as they are.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [Serializable]
    [DataContractAttribute(Namespace = "")]
    public class WebReportingOEESummaryData : IWebReportingData
    {
        #region WEBREPORTING PROPERTIES

        /// <summary>
        /// EmitDefaultValue = false keeps any member still at its default out of the output. An
        /// EquipmentId of 0 or a null string is simply absent, so a reader must treat a missing
        /// element as 0 or null.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }

        /// <summary>
        /// ShiftNames has no DataMember attribute, so the data contract serializer leaves it out,
        /// while [Serializable] still covers its backing field for field-based serializers.
        /// </summary>
        public string ShiftNames { get; set; }

        /// <summary>
        /// Figures and targets are strings, not numbers, so any arithmetic on them needs parsing
        /// first.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public string Availability { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string AvailabilityTarget { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string EfficiencyTarget { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string Performance { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string PerformanceTarget { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string Quality { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string QualityTarget { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string OEE { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string OEETarget { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string AvailabilityBackgroundColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string AvailabilityForegroundColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string PerformanceBackgroundColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string PerformanceForegroundColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string QualityBackgroundColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string QualityForegroundColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string OEEBackgroundColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string OEEForegroundColor { get; set; }

        /// <summary>
        /// The four targets have no color pairs of their own; this single background and foreground
        /// pair is the only target coloring in the type.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public string TargetBackgroundColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string TargetForegroundColor { get; set; }

        #endregion
    }
}
