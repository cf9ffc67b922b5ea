/*
 * Defines a scheduled downtime window, with status, start, end and description under a key id, and
 * a link row tying such a downtime to an equipment id through the same scheduledDowntimeId. Both
 * types have value equality, hashing, a text form and a shallow Clone.
 */
using System;
using Dapper;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("ScheduledDowntime_Equipment")]
    public class ScheduledDowntime_Equipment : ICloneable
    {
        public int scheduledDowntimeId { get; set; }
        public int equipmentId { get; set; }

        public override bool Equals( object obj )
        {
            var a = obj as ScheduledDowntime_Equipment;
            if ( a != null )
            {
                return (a.scheduledDowntimeId == this.scheduledDowntimeId &&
                   a.equipmentId == this.equipmentId);
            }
            return false;
        }

        /// <summary>
        /// int.GetHashCode returns the value, so this is scheduledDowntimeId XOR equipmentId: (3,
        /// 5) gives 6, as does the swapped pair (5, 3), and (4, 4) gives 0; Equals still tells
        /// these apart.
        /// </summary>
        public override int GetHashCode()
        {
            return (scheduledDowntimeId.GetHashCode() ^ 
                    equipmentId.GetHashCode());
        }

        public override string ToString()
        {
            return "ScheduledDowntimeId:" + scheduledDowntimeId.ToString() + 
                " EquipmentId:" + equipmentId.ToString();
        }

        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }

    [Table("ScheduledDowntime")]
    public class ScheduledDowntime : ICloneable
    {
        /// <summary>
        /// Key marks scheduledDowntimeId as the table key; the link class has no such mark.
        /// </summary>
        [Key]
        public int scheduledDowntimeId { get; set; }
        public int equipmentStatusId { get; set; }
        public DateTime startTime { get; set; }
        public DateTime endTime { get; set; }
        public string description { get; set; }

        /// <summary>
        /// Compares all five fields; DateTime == compares ticks only, so equal clock times with a
        /// different Kind still match.
        /// </summary>
        public override bool Equals( object obj )
        {
            var a = obj as ScheduledDowntime;
            if ( a != null )
            {
                return (a.scheduledDowntimeId == this.scheduledDowntimeId &&
                   a.equipmentStatusId == this.equipmentStatusId &&
                   a.startTime == this.startTime &&
                   a.endTime == this.endTime &&
                   a.description == this.description);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // A downtime without a description contributes zero for the description
            // when hashed.
            return (scheduledDowntimeId.GetHashCode() ^ equipmentStatusId.GetHashCode() ^
                    startTime.GetHashCode() ^
                    endTime.GetHashCode() ^
                    (description == null ? 0 : description.GetHashCode()));
        }

        /// <summary>
        /// startTime and endTime go through DateTime.ToString with the current culture, so the text
        /// varies with machine settings.
        /// </summary>
        public override string ToString()
        {
            return "ScheduledDowntimeId:" + scheduledDowntimeId.ToString() +
                " EquipmentStatusId:" + equipmentStatusId.ToString() +
                " StartTime:" + startTime.ToString() +
                " EndTime:" + endTime.ToString() +
                " Description:" + description;
        }

        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
