/*
 * Serializable property bag for a timestamped note with user names, a duration held both as a
 * number and as display text, and several integer ids. No code here links the fields, so
 * UserFirstLastName and NotesDurationDisplay stay whatever the caller sets.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class DataEntryNotesData
    {
        public string EquipmentName { get; set; }
        public DateTimeOffset TimeStamp { get; set; }
        public string Description { get; set; }
        public string Notes { get; set; }
        public string UserFirstName { get; set; }
        public string UserLastName { get; set; }
        public string UserFirstLastName { get; set; }
        public double NotesDuration { get; set; }
        public string NotesDurationDisplay { get; set; }
        public int EquipmentStatusEventId { get; set; }
        public int UserId { get; set; }
        public int EquipmentId { get; set; }
        public int PartNumberId { get; set; }
    }
}
