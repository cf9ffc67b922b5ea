/*
 * Schedule contracts: a template with status, image height, width and resolution as text, plus
 * recurrence details with type, client time zone id, time, weekdays and day of month.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts
{
    /// <summary>
    /// Internal data contract with no members.
    /// </summary>
    [DataContract(Namespace = "")]
    internal class ScheduleDataSettings
    {
    }

    [DataContract(Namespace = "")]
    public class ScheduleData
    {
        [DataMember(Order = 1)]
        public int TemplateTypeId { get; set; }

        [DataMember(Order = 2)]
        public int TemplateId { get; set; }

        [DataMember(Order = 3)]
        public RecurrenceInfo RecurrenceInfo { get; set; }

        [DataMember(Order = 4)]
        public int Status { get; set; }

        [DataMember(Order = 5)]
        public string ImageHeight { get; set; }

        [DataMember(Order = 6)]
        public string ImageWidth { get; set; }

        /// <summary>
        /// Shares Order 6 with ImageWidth; the serializer then orders equal values by name, so
        /// ImageWidth is written before Resolution.
        /// </summary>
        [DataMember(Order = 6)]
        public string Resolution { get; set; }
    }

    [DataContract(Namespace = "")]
    public class RecurrenceInfo
    {
        [DataMember(Order = 1)]
        public int Type { get; set; }

        [DataMember(Order = 2)]
        public string clientTimeZoneId { get; set; }

        [DataMember(Order = 3)]
        public string Time { get; set; }

        [DataMember(Order = 4)]
        public List<int> WeekDays { get; set; }

        [DataMember(Order = 5)]
        public int DayOfMonth { get; set; }
    }
}
