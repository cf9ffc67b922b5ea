namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    /// <summary>
    /// A note attached to an equipment status event, sent as an event.
    /// </summary>
    public class EquipmentStatusNote : ADxEvent
    {
        public int EquipmentStatusNoteId { get; set; }
        public int EquipmentStatusEventId { get; set; }
        public int UserHistId { get; set; }
        public int UserId { get; set; }
        public int EquipmentId { get; set; }
        /// <summary>
        /// This is strictly for equipment status utility.  If this is true, then
        /// it is just a note being entered and not an update for an existing one. We want to know when the note entered
        /// is NOT referencing an existing equipment status event.
        /// </summary>
        public bool OnlyNotesEvent { get; set; }

        /// <summary>
        /// Fixed tag for this subtype.
        /// </summary>
        public override DxEventType EventType
        {
            get
            {
                return DxEventType.EquipmentStatusNote;
            }
        }
    }
}
