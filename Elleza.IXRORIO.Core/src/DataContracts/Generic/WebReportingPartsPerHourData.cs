/*
 * Holds one reporting data point for a piece of equipment: names, shift text, an X-axis name,
 * target and actual Y values with their colors, cycle and target durations, total hours, PPH
 * figures and a DisplayAs string. Every member sets EmitDefaultValue to false, so the serializer
 * leaves out any member that holds its type's default value.
 */
using IWebReportingData = Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting.IWebReportingData;

using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable()]
	[DataContract]
    public class WebReportingPartsPerHourData : IWebReportingData
	{
        /// <summary>
        /// An EquipmentId of 0 is the int default, so it is left out of the output, and a reader
        /// that finds it missing gets 0 back.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public int EquipmentId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ShiftNames { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string AxisXName { get; set; }
        /// <summary>
        /// Because this is nullable, only null is omitted: a TargetYValue of 0.0 is not the default
        /// for double? and is still written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double? TargetYValue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? ActualYValue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ActualYSeries { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string TargetColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ActualColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? CycleDuration { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? TargetDuration { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? TotalHours { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? PPH { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int? PPHPlan { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? PPHPct { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int? IdealSetupTime { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string DisplayAs { get; set; }
    }
}
