/*
 * Describes one segment of an equipment status timeline: the status, colours, part and work order,
 * a start time and the segment's duration. The copy constructor builds a new segment from an
 * existing one with a different length. It copies the id, name, description, colours and both
 * start times, and derives Duration and DurationValue from the given minutes. The status type,
 * identifier, percentage, part number, work order and shift names are not copied and stay at their
 * defaults.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [DataContract(Namespace = "")]
    [System.Serializable]
    public class WebReportingStatusTimelineData : IWebReportingData
    {
        public WebReportingStatusTimelineData()
        {

        }

        public WebReportingStatusTimelineData(WebReportingStatusTimelineData p_timelineData, double p_totalMinutes)
        {
            this.EquipmentId = p_timelineData.EquipmentId;
            this.EquipmentName = p_timelineData.EquipmentName;
            this.EquipmentStatusDescription = p_timelineData.EquipmentStatusDescription;
            this.BackgroundColor = p_timelineData.BackgroundColor;
            this.ForegroundColor = p_timelineData.ForegroundColor;
            this.StartTime = p_timelineData.StartTime;
            this.StartTimeISO = p_timelineData.StartTimeISO;
            // Duration is formatted by TimeHelper, while DurationValue is the raw double passed
            // through ToString, which follows the current culture. For example, 90.5 minutes gives
            // "90.5" under a decimal-point culture and "90,5" under a decimal-comma one.
            this.Duration = TimeHelper.ConvertFromMinutesSeconds(p_totalMinutes);
            this.DurationValue = p_totalMinutes.ToString();
        }

        [DataMember(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }

        /// <summary>
        /// ShiftNames is not a data member, so it is not serialized.
        /// </summary>
        public string ShiftNames { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int EquipmentStatusTypeId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentStatusIdentifier { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentStatusDescription { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string BackgroundColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ForegroundColor { get; set; }


        [DataMember(EmitDefaultValue = false)]
        public string DurationValue { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Duration { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Percentage { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string PartNumber { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string WorkOrderNumber { get; set; }

        /// <summary>
        /// A default DateTimeOffset equals the type default and is therefore omitted. StartTimeISO
        /// is a separate string member and is written on its own terms.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTimeOffset StartTime { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string StartTimeISO { get; set; }
    }
}
