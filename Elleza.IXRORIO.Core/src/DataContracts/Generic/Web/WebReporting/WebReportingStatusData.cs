/*
 * Holds one equipment status entry: the status type, identifier and description, colors, duration
 * as value string and display text, percentage, start time, a cumulative figure with colors, an
 * occurrence and a per-equipment list. The same type fills each period's StatusData list. Any
 * string left null and a type id of 0 are dropped from the output, so a reader sees only the
 * fields that were set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [Serializable]
    [DataContractAttribute(Namespace = "")]
    public class WebReportingStatusData : IWebReportingData
    {
        #region WEBREPORTING PROPERTIES

        [DataMemberAttribute(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }

        /// <summary>
        /// Not a data member, so it is absent from data contract output.
        /// </summary>
        public string ShiftNames { get; set; }

        /// <summary>
        /// A type id of 0 is omitted, so a reader must treat a missing EquipmentStatusTypeId as 0.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public int EquipmentStatusTypeId { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string EquipmentStatusIdentifier { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string EquipmentStatusDescription { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string BackgroundColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string ForegroundColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string DurationValue { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string Duration { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string Percentage { get; set; }

        /// <summary>
        /// StartTime is a string here, unlike the DateTimeOffset in the timeline contracts.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public string StartTime { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string StartTimeISO { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string CumulativeBackgroundColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string CumulativeForegroundColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string Cumulative { get; set; }

        /// <summary>
        /// Occurrence is a string, so counts must be parsed before any arithmetic.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public string Occurrence { get; set; }

        /// <summary>
        /// A null EquipmentData list is omitted, while an empty list is written.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public List<WebReportingEquipmentData> EquipmentData { get; set; }

        #endregion
    }
}
