/*
 * Holds one bar of a scrap Pareto chart for an equipment: the part-count id, identifier and
 * description, quantity and percentage, an equipment status type id, colors, and a cumulative
 * figure with its own colors. All figures are strings, and ids are int.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [Serializable]
    [DataContractAttribute(Namespace = "")]
    public class WebReportingScrapParetoData : IWebReportingData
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

        [DataMemberAttribute(EmitDefaultValue = false)]
        public int PartCountId { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string PartCountDescription { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string PartCountIdentifier { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string Quantity { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string Percentage { get; set; }

        /// <summary>
        /// Both this id and PartCountId are int, so a 0 is omitted from the output.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public int EquipmentStatusTypeId { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string BackgroundColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string ForegroundColor { get; set; }

        /// <summary>
        /// Cumulative has its own color pair, separate from the bar's BackgroundColor and
        /// ForegroundColor.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public string Cumulative { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string CumulativeBackgroundColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string CumulativeForegroundColor { get; set; }

        #endregion
    }
}
