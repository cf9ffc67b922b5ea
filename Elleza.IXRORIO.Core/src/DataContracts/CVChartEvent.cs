/*
 * Data holders for custom-variable charting: a per-event record that can clone itself, a flattened
 * export row, and a histogram bucket with text bounds and a count.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts
{
    [Serializable()]
    public class CVChartEvent : ICloneable
    {
        public int CustomVariableEventId { get; set; }
        /// <summary>
        /// The nullable ids, DataTypeId and TimeStamp allow an event with no variable, type, data
        /// type or time recorded, while the plain int ids fall back to 0.
        /// </summary>
        public int? CustomVariableId { get; set; }
        public int? CustomVariableTypeId { get; set; }
        public string CustomVariableName { get; set; }
        public string CustomVariableDisplayName { get; set; }
        public string CustomVariableDescription { get; set; }
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        public int EquipmentHistId { get; set; }
        public int? DataTypeId { get; set; }
        public DateTimeOffset? TimeStamp { get; set; }
        public string Data { get; set; }
        public string ShiftNames { get; set; }

        public int ReportGroupId { get; set; }
        public string ReportGroupName { get; set; }

        public int ReportGroupEquipmentCount { get; set; }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, but every member here is a value type, a nullable
        /// value type or an immutable string, so the copy shares no mutable state with the
        /// original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

    }

    public class CVExportEvent
    {
        public string EquipmentName { get; set; }
        public string PartNumber { get; set; }
        public string CustomVariableName { get; set; }
        public DateTimeOffset TimeStamp { get; set; }
        public string ShiftName { get; set; }
        public string Data { get; set; }
        public string ShiftNames { get; set; }
    }

    [Serializable()]
    public class CVHistogram
    {
        public int id { get; set; }
        public string min { get; set; }
        public string max { get; set; }
        public int count { get; set; }
    }
}
