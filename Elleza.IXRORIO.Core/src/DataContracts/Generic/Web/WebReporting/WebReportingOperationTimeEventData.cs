/*
 * Describes one operation event on an equipment for a part number. Its duration is held as a value
 * string plus display text, and its start time as a string plus an ISO string.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [Serializable]
    [DataContractAttribute(Namespace = "")]
    public class WebReportingOperationTimeEventData : IWebReportingData
    {
        #region WEBREPORTING PROPERTIES

        [DataMemberAttribute(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }

        public string ShiftNames { get; set; }

        /// <summary>
        /// A PartNumberId of 0 is omitted on output, so after serialization 0 cannot be told apart
        /// from an unset id.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public int PartNumberId { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string PartNumber { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string DurationValue { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string Duration { get; set; }

        /// <summary>
        /// StartTime is a plain string here, unlike the DateTimeOffset used by the timeline
        /// contracts.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public string StartTime { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string StartTimeISO { get; set; }

        #endregion
    }
}
