/*
 * Describes one part-number segment on an equipment's timeline. It holds the part number, a status
 * action code, colors, a start time, a duration as value string and display text, good and scrap
 * totals, and the part-count marks that belong to it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [Serializable]
    [DataContractAttribute(Namespace = "")]
    public class WebReportingPartNumberTimelineData : IWebReportingData
    {
        #region WEBREPORTING PROPERTIES

        [DataMemberAttribute(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }

        public string ShiftNames { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string PartNumber { get; set; }

        /// <summary>
        /// StatusAction is a byte, so a value of 0 is its default and is omitted from the output.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public byte StatusAction { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string BackgroundColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string ForegroundColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public DateTimeOffset StartTime { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string StartTimeISO { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string DurationValue { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string Duration { get; set; }

        /// <summary>
        /// Quantities are int, so a zero count is omitted and a reader must default a missing
        /// GoodQuantity or ScrapQuantity to 0.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public int GoodQuantity { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public int ScrapQuantity { get; set; }

        /// <summary>
        /// Each nested WebReportingPartCountTimelineData entry carries its own start time and
        /// quantity.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public List<WebReportingPartCountTimelineData> PartCountTimelineData { get; set; }

        #endregion
    }
}
