/*
 * Describes efficiency data for one equipment item: its identity and shift text, then one
 * EquipmentEfficiencyPeriodData per period with part number, shift, hours, planned and actual part
 * counts, cycle time, downtime and efficiency, plus a ToDate set of matching figures. Every
 * serialized member uses EmitDefaultValue = false, so a value equal to its type's default (0, 0.0,
 * null, default DateTimeOffset) is left out of the output, and readers must treat a missing member
 * as that default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class EquipmentEfficiencyData
    {
        [DataMember(EmitDefaultValue = false)]
        public int id { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string name { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string equipmentDescription { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string shiftNames { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<EquipmentEfficiencyPeriodData> equipmentEventData { get; set; }
    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class EquipmentEfficiencyPeriodData
    {
        [DataMember(EmitDefaultValue = false)]
        public int PartNumberId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string PartNumber { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int PeriodId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string PeriodTitle { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public DateTimeOffset PeriodStartTime { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ShiftName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double Hours { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int PPHPlan { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int PartCount { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int TotalPartCount { get; set; }

        /// <summary>
        /// Lacks a DataMember attribute, so data contract serialization skips it; only the
        /// CycleHours string reaches a consumer.
        /// </summary>
        public double CycleHoursInSeconds { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string CycleHours { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double PPHDowntimeSum { get; set; }
        /// <summary>
        /// An Efficiency of exactly 0.0 equals the default, so it is omitted rather than sent as
        /// zero.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double Efficiency { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public IdealTime IdealTime { get; set; }

        /// <summary>
        /// The ToDate members repeat the types of Hours, PPHPlan, PartCount, CycleHours and
        /// Efficiency.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double ToDateHours { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int ToDatePPHPlan { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int ToDatePartCount { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ToDateCycleHours { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double ToDateEfficiency { get; set; }
    }
}
