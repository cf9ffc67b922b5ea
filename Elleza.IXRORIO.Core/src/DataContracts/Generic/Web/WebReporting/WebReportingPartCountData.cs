/*
 * Bundles one equipment and part number's part-count report: the individual count events, an
 * average value with its colors, and the counts split into periods. Each per-period object nests
 * further lists of status entries and events, so the whole report is a tree of these contracts.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [Serializable]
    [DataContractAttribute(Namespace = "")]
    public class WebReportingPartCountData : IWebReportingData
    {
        #region WEBREPORTING PROPERTIES

        [DataMemberAttribute(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }

        public string ShiftNames { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public int PartNumberId { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string PartNumber { get; set; }

        /// <summary>
        /// Uses WebReportingPartCountEventData, the same type that each period's own event list
        /// holds.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public List<WebReportingPartCountEventData> PartCountEventData { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string AverageBackgroundColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string AverageForegroundColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string AverageValue { get; set; }

        /// <summary>
        /// A null list is left out of the output; an empty list is written.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public List<WebReportingPartCountPerPeriodData> PartCountPerPeriodData { get; set; }

        #endregion
    }
}
