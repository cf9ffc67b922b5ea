/*
 * Holds the equipment selection for a report filter. Most string members start as empty strings,
 * EquipmentIds starts as an empty array, and ReportGroupIds starts null.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [DataContract(Namespace = "")]
    public class DefaultWebEquipmentSectionSettings : ICloneable
    {
        [DataMember(EmitDefaultValue = false)]
        public string EquipmentGrouping { get; set; } = string.Empty;
        [DataMember(EmitDefaultValue = false)]
        public string DisplayGrouping { get; set; } = string.Empty;
        /// <summary>
        /// EquipmentIds has no EmitDefaultValue setting, so it is always written, even when empty.
        /// </summary>
        [DataMember]
        public string[] EquipmentIds { get; set; } = new string[0];
        [DataMember(EmitDefaultValue = false)]
        public string[] ReportGroupIds { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string DynamicallyIncludeEquipment { get; set; } = string.Empty;
        [DataMember(EmitDefaultValue = false)]
        public string EquipmentMapping { get; set; } = string.Empty;
        /// <summary>
        /// MemberwiseClone is shallow, so the clone and the original share the same EquipmentIds
        /// and ReportGroupIds arrays.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

    }
}
