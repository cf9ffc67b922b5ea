/*
 * Copies the shared part of a card configuration: time zone, equipment and report-group selection,
 * both groupings, dynamic inclusion and mapping, from a DefaultEquipmentCardSettings into a
 * DefaultSharedSettings.
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.EquipmentCards {
    [DataContract(Namespace = "")]
    public class DefaultSharedSettings :ADefaultShareSettings {
        /// <summary>
        /// instance must not be null; CardSections is not among the seven copied members.
        /// </summary>
        public DefaultSharedSettings(DefaultEquipmentCardSettings instance) {
            this.ClientTimeZone = instance.ClientTimeZone;
            this.EquipmentIds = instance.EquipmentIds;
            this.ReportGroupIds = instance.ReportGroupIds;
            this.DisplayGrouping = instance.DisplayGrouping;
            this.EquipmentGrouping = instance.EquipmentGrouping;
            this.DynamicallyIncludeEquipment = instance.DynamicallyIncludeEquipment;
            this.EquipmentMapping = instance.EquipmentMapping;
        }
    }
}
