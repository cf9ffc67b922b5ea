using System;
using System.ComponentModel.DataAnnotations;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    /// <summary>
    /// Identify the returned status events when notes is opened from the notes or current shift dialog.
    /// </summary>
    [Serializable]
    public class NotesEventData
    {
        /// <summary>
        /// The order in sequence of the sensor status.
        /// </summary>
        public byte EventOrder { get; set; }

        /// <summary>
        /// The equipment name or sensor name in IXRORIO.
        /// </summary>
        public string EquipmentName { get; set; }

        /// <summary>
        /// The time stamp of the sensor status.
        /// </summary>
        public DateTimeOffset TimeStamp { get; set; }

        /// <summary>
        /// The description of the status.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Existing note from IXRORIO for the current status event.
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// The duration of the status in seconds unit.
        /// </summary>
        public double NotesDuration { get; set; }

        /// <summary>
        /// The status event id of the status. This id uniquely identifies the status event located in IXRORIO.
        /// </summary>
        public int EquipmentStatusEventId { get; set; }

        /// <summary>
        /// Identify the user who created the latest note.
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// The equipment Id.
        /// </summary>
        public int EquipmentId { get; set; }

        /// <summary>
        /// The selected part number Id
        /// </summary>
        public int PartNumberId { get; set; }
    }

}
