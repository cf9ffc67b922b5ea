/*
 * Describes downtime per shift for one equipment item as a header record holding a list of
 * per-period rows. Both types serialize as data contracts with an empty namespace. Every member
 * uses EmitDefaultValue = false, so nulls, zeros and default dates are left out of the output and
 * come back as defaults when read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class EquipmentDowntimeByShiftData
    {
        /// <summary>
        /// An id of 0 is not written, so a reader cannot tell it apart from a missing id.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int id { get; set; }
       
        [DataMember(EmitDefaultValue = false)]
        public string name { get; set; }
       
        [DataMember(EmitDefaultValue = false)]
        public string equipmentDescription { get; set; }
       
        [DataMember(EmitDefaultValue = false)]
        public string shiftNames { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public int GroupCount { get; set; }
       
        [DataMember(EmitDefaultValue = false)]
        public List<EquipmentDowntimeByShiftPerPeriodData> equipmentEventData { get; set; }
    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class EquipmentDowntimeByShiftPerPeriodData
    {
        [DataMember(EmitDefaultValue = false)]
        public int PeriodId { get; set; }
       
        [DataMember(EmitDefaultValue = false)]
        public string PeriodTitle { get; set; }
       
        /// <summary>
        /// A default DateTimeOffset is dropped from the output and reads back as that same default.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTimeOffset PeriodStartTime { get; set; }
       
        [DataMember(EmitDefaultValue = false)]
        public string ShiftName { get; set; }
       
        [DataMember(EmitDefaultValue = false)]
        public double DurationValue { get; set; }
       
        [DataMember(EmitDefaultValue = false)]
        public string Duration { get; set; }
       
        /// <summary>
        /// A Percentage or TotalHours of exactly 0 is dropped from the output, like any other
        /// default value.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double Percentage { get; set; }
       
        [DataMember(EmitDefaultValue = false)]
        public double TotalHours { get; set; }
    }
}
