/*
 * Groups one equipment's operation-time figures: an average duration held both as a value string
 * and as display text, plus the list of operation events behind it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [Serializable]
    [DataContractAttribute(Namespace = "")]
    public class WebReportingOperationTimeData : IWebReportingData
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
        public string AverageDurationValue { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string AverageDuration { get; set; }

        /// <summary>
        /// A null list is omitted from the output, while an empty list is still written.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public List<WebReportingOperationTimeEventData> OperationTimeEventData { get; set; }

        #endregion
    }
}
