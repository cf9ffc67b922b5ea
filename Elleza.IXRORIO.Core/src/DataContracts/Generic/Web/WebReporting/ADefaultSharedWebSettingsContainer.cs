using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    /// <summary>
    /// DefaultWebSettingsContainer class contains web report settings like last time shift, equipments etc.
    /// </summary>
    [DataContract(Namespace = "")]
    public abstract class ADefaultSharedWebSettingsContainer
    {
        /// <summary>
        /// time frame filter
        /// </summary>
        [DataMember]
        public DefaultWebTimeFrameSectionSettings TimeFrameSection { get; set; }

        /// <summary>
        /// shift filter
        /// </summary>
        [DataMember]
        public DefaultWebShiftSectionSettings ShiftSection { get; set; }

        /// <summary>
        /// equipment filter
        /// </summary>
        [DataMember]
        public DefaultWebEquipmentSectionSettings EquipmentSection { get; set; }

        /// <summary>
        /// The sections are copied by reference, so the container and the filter share the same
        /// section objects; a null argument throws.
        /// </summary>
        public virtual void SetDefaultSharedSettings(ADefaultShareWebFilter p_defaultSharedSettings)
        {
            // Assignment order does not matter; each section is copied independently.
            this.TimeFrameSection = p_defaultSharedSettings.TimeFrameSection;      
            this.ShiftSection = p_defaultSharedSettings.ShiftSection;
            this.EquipmentSection = p_defaultSharedSettings.EquipmentSection;
        }
    }
}
