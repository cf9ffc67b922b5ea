/*
 * Wraps an equipment's part counts split by period, with an average value and its colors above a
 * list of per-period entries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [Serializable]
    [DataContractAttribute(Namespace = "")]
    public class WebReportingPartCountPerPeriodData : IWebReportingData
    {
        #region WEBREPORTING PROPERTIES

        [DataMemberAttribute(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }

        /// <summary>
        /// Unlike most report contracts here, ShiftNames is a data member in this type, so a
        /// non-null value is serialized.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public string ShiftNames { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string AverageBackgroundColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string AverageForegroundColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string AverageValue { get; set; }

        /// <summary>
        /// Each entry carries its own status list, event list and total for one period.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public List<WebReportingPerPeriodData> PerPeriodData { get; set; }

        #endregion
    }
}
