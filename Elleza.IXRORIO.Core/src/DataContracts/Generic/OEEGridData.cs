using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    /// <summary>
    /// Identify each sensor in OEE by icon, chart and dial data and used in the OEE grid.
    /// </summary>
    [Serializable]
    [DataContract]
    public class OEEGridData : IWebReportingData
    {
        #region Identifiers

        /// <summary>
        /// Unique identifier of the sensor.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        /// <summary>
        /// Equipment name displayed in the OEE grid.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }

        /// <summary>
        /// List of shifts associated with this sensor/account.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string ShiftNames { get; set; }

        /// <summary>
        /// OEE Efficiency target.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double? EfficiencyTarget { get; set; }

        /// <summary>
        /// The Efficiency target percentage that will be shown in the pop up. (Format string percent [P0])
        /// <remarks> Using [P0] format because percent value isn't always accurate </remarks>
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string DisplayEfficiencyTargetPercentage { get; set; }

        /// <summary>
        /// Highlight fore-color of the equipment icon for this sensor.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string EquipmentHighlightForegroundColor { get; set; }

        /// <summary>
        /// Highlight back-color of the equipment icon for this sensor.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string EquipmentHighlightBackgroundColor { get; set; }

        #endregion Identifiers

        #region Availability Dial

        /// <summary>
        /// OEE Availability value
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double? Availability { get; set; }

        /// <summary>
        /// OEE Availability target value.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double? AvailabilityTarget { get; set; }

        /// <summary>
        /// Availability color for the Fore-Color Needle
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string AvailabilityForegroundColor { get; set; }

        /// <summary>
        /// Availability color for the Back-Color Needle
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string AvailabilityBackgroundColor { get; set; }

        /// <summary>
        /// The Availability percentage that will be shown in the pop up. (Format string percent [P0])
        /// <remarks> Using [P0] format because percent value isn't always accurate </remarks>
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string DisplayAvailabilityPercentage { get; set; }

        /// <summary>
        /// The Availability target percentage that will be shown in the pop up. (Format string percent [P0])
        /// <remarks> Using [P0] format because percent value isn't always accurate </remarks>
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string DisplayAvailabilityTargetPercentage { get; set; }
        #endregion Availability Dial

        #region Performance Dial

        /// <summary>
        /// OEE Performance value
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double? Performance { get; set; }

        /// <summary>
        /// OEE Performance target value.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double? PerformanceTarget { get; set; }

        /// <summary>
        /// Performance color for the Fore-Color Needle
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string PerformanceForegroundColor { get; set; }

        /// <summary>
        /// Performance color for the Back-Color Needle
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string PerformanceBackgroundColor { get; set; }

        /// <summary>
        /// The Performance percentage that will be shown in the pop up. (Format string percent [P0])
        /// <remarks> Using [P0] format because percent value isn't always accurate </remarks>
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string DisplayPerformancePercentage { get; set; }

        /// <summary>
        /// The Performance target percentage that will be shown in the pop up. (Format string percent [P0])
        /// <remarks> Using [P0] format because percent value isn't always accurate </remarks>
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string DisplayPerformanceTargetPercentage { get; set; }
        #endregion Performance Dial

        #region Quality Dial

        /// <summary>
        /// OEE Quality value
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double? Quality { get; set; }

        /// <summary>
        /// OEE Quality target value.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double? QualityTarget { get; set; }

        /// <summary>
        /// Quality' color for the Fore-Color Needle
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string QualityForegroundColor { get; set; }

        /// <summary>
        /// Quality color for the Back-Color Needle
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string QualityBackgroundColor { get; set; }

        /// <summary>
        /// The Quality percentage that will be shown in the pop up. (Format string percent [P0])
        /// <remarks> Using [P0] format because percent value isn't always accurate </remarks>
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string DisplayQualityPercentage { get; set; }

        /// <summary>
        /// The Quality target percentage that will be shown in the pop up. (Format string percent [P0])
        /// <remarks> Using [P0] format because percent value isn't always accurate </remarks>
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string DisplayQualityTargetPercentage { get; set; }
        #endregion Quality Dial

        #region OEE Dial

        /// <summary>
        /// OEE value
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double? OEE { get; set; }

        /// <summary>
        /// OEE target value.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double? OEETarget { get; set; }

        /// <summary>
        /// OEE's color for the Fore-Color Needle
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string OEEForegroundColor { get; set; }

        /// <summary>
        /// OEE color for the Back-Color Needle
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string OEEBackgroundColor { get; set; }

        /// <summary>
        /// The OEE percentage that will be shown in the pop up. (Format string percent [P1])
        /// <remarks> Using [P1] format because percent value isn't always accurate </remarks>
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string DisplayOEEPercentage { get; set; }

        /// <summary>
        /// The OEE target percentage that will be shown in the pop up. (Format string percent [P1])
        /// <remarks> Using [P1] format because percent value isn't always accurate </remarks>
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string DisplayOEETargetPercentage { get; set; }
        #endregion OEE Dial
    }
}
