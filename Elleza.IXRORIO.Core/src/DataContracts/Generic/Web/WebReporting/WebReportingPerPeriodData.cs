/*
 * Holds one period of a part-count breakdown: a description, the status entries and part-count
 * events in that period, and a total count string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [Serializable]
    [DataContractAttribute(Namespace = "")]
    public class WebReportingPerPeriodData : IWebReportingData
    {
        #region WEBREPORTING PROPERTIES

        [DataMemberAttribute(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }

        public string ShiftNames { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string Description { get; set; }

        /// <summary>
        /// StatusData and PartCountEventData are separate lists; a null list is omitted, while an
        /// empty one is written.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public List<WebReportingStatusData> StatusData { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public List<WebReportingPartCountEventData> PartCountEventData { get; set; }

        /// <summary>
        /// TotalCount is a string, so a reader must parse it before comparing or summing.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public string TotalCount { get; set; }

        #endregion
    }
}
