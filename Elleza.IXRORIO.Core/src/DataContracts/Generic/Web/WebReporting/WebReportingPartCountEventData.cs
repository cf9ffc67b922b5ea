/*
 * Holds one part-count entry for a shift and part number: the good quantity, the count identifier
 * and description, and a percentage, all as strings. The same type sits directly under a
 * part-count report and inside each period's data.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [Serializable]
    [DataContractAttribute(Namespace = "")]
    public class WebReportingPartCountEventData : IWebReportingData
    {
        #region WEBREPORTING PROPERTIES

        [DataMemberAttribute(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }

        /// <summary>
        /// ShiftNames is not a data member here, while ShiftName is, so only the single shift name
        /// is serialized.
        /// </summary>
        public string ShiftNames { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string ShiftName { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string PartNumber { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string PartNumberDescription { get; set; }

        /// <summary>
        /// GoodQuantity is a string here, whereas the part-number timeline keeps its quantities as
        /// int.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public string GoodQuantity { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string PartCountDescription { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string PartCountIdentifier { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string Percentage { get; set; }

        #endregion
    }
}
