/*
 * Summarizes OEE for one equipment item in four groups, availability, performance, quality and
 * OEE, each with a color string, a percent, a target percent and a text percent, all nullable
 * doubles. It implements IWebReportingData, as OEEGridData does.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract]
    public class OEEGridSummaryData : IWebReportingData
    {
        /// <summary>
        /// EmitDefaultValue = false drops an EquipmentId of 0 from the output.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ShiftNames { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string AvailabilityColor { get; set; }
        /// <summary>
        /// For double? the default is null, so a null percent is omitted while 0.0 is still
        /// written; a reader cannot confuse an absent value with zero.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double? AvailabilityPercent { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? AvailabilityTargetPercent { get; set; }
        /// <summary>
        /// The text percent is its own nullable double, separate from AvailabilityPercent; nothing
        /// here derives one from the other.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double? TextAvailabilityPercent { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string PerformanceColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? PerformancePercent { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? PerformanceTargetPercent { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? TextPerformancePercent { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string QualityColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? QualityPercent { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? QualityTargetPercent { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? TextQualityPercent { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string OEEColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? OEEPercent { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? OEETargetPercent { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? TextOEEPercent { get; set; }

    }
}
