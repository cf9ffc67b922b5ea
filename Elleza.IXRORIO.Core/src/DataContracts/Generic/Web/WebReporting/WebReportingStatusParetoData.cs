/*
 * Holds one bar of an equipment-status Pareto chart: the status type, identifier and description,
 * colors, duration as value string and display text, percentage, cumulative figure with its own
 * colors, and occurrence. Its members match WebReportingStatusData except that it has no start
 * times and no equipment list.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [Serializable]
    [DataContractAttribute(Namespace = "")]
    public class WebReportingStatusParetoData : IWebReportingData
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
        /// An EquipmentStatusTypeId of 0 is omitted, as is any null string.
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

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string CumulativeBackgroundColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string CumulativeForegroundColor { get; set; }

        /// <summary>
        /// Cumulative and Occurrence are strings, so they need parsing before they can be compared
        /// or summed.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public string Cumulative { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string Occurrence { get; set; }

        #endregion
    }
}
