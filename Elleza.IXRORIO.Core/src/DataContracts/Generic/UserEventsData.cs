/*
 * Carries one user event record: ordering and history ids, a timestamp, a status byte, the user's
 * id and names, equipment and part number ids with their names, and a duration.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable()]
    public class UserEventsData
    {
        public int EventOrder { get; set; }
        public int UserEventId { get; set; }
        public int UserHistId { get; set; }
        public int EquipmentHistId { get; set; }
        /// <summary>
        /// DateTimeOffset keeps the offset together with the instant.
        /// </summary>
        public DateTimeOffset TimeStamp { get; set; }
        public byte StatusAction { get; set; }
        public int UserId { get; set; }
        public string UserFirstName { get; set; }
        public string UserLastName { get; set; }
        public string UserName { get; set; }
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        public int PartNumberId { get; set; }
        public string PartNumber { get; set; }
        public double Duration { get; set; }
    }
}
