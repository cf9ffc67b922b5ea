/*
 * Custom-command note event on ADxEvent that ties a command id to equipment, equipment history and
 * user ids with an active flag; EventType is fixed to DxEventType.CustomCommandNotes. The Equals
 * overload treats two notes as the same when ClientGUID, equipmentHistId and equipmentId all
 * match, returning false for null and true for the same instance.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class CustomCommandNotes : ADxEvent
    {       
        public int customCommandNotesId { get; set; }
        public int equipmentId { get; set; }
        public int equipmentHistId { get; set; }
        public int customCommandId { get; set; }
        public bool active { get; set; }
        public int userId { get; set; }
        
        public override DxEventType EventType
        {
            get
            {
                return DxEventType.CustomCommandNotes;
            }
        }

        public bool Equals(CustomCommandNotes other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;
                        
            // customCommandId, active and userId take no part in the comparison, so notes that
            // differ only in those members compare equal.
            return
                this.ClientGUID.Equals(other.ClientGUID) &&
                this.equipmentHistId.Equals(other.equipmentHistId) &&
                this.equipmentId.Equals(other.equipmentId);
        }

        public override int GetHashCode()
        {                        
            int hashEquipmentGuid = ClientGUID == Guid.Empty ? 0 : ClientGUID.GetHashCode();
            int hashEquipmentHistId = ClientGUID.GetHashCode();
            return hashEquipmentGuid ^ hashEquipmentHistId;
        }
    }
}
