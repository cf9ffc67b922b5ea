/*
 * Describes one part-count mark on a timeline for a part number: its identifier, description,
 * type, quantity, start time and display colors. Instances are listed inside
 * WebReportingPartNumberTimelineData.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [Serializable]
    [DataContractAttribute(Namespace = "")]
    public class WebReportingPartCountTimelineData : IWebReportingData
    {
        #region WEBREPORTING PROPERTIES

        [DataMemberAttribute(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }

        /// <summary>
        /// Not a data member, so it never appears in data contract output.
        /// </summary>
        public string ShiftNames { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string PartNumber { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string PartCountIdentifier { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string PartCountDescription { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string BackgroundPartColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string ForegroundPartColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string PartCountType { get; set; }

        /// <summary>
        /// With EmitDefaultValue false, a StartTime left at default(DateTimeOffset) is not written.
        /// StartTimeISO is a separate string and is not derived from StartTime in this type.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public DateTimeOffset StartTime { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string StartTimeISO { get; set; }

        /// <summary>
        /// Quantity is a string, while the enclosing part-number timeline keeps GoodQuantity and
        /// ScrapQuantity as int.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public string Quantity { get; set; }

        #endregion
    }
}
