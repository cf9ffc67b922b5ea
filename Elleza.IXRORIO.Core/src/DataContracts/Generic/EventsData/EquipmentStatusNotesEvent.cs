/*
 * Operator note about an equipment status change that is also an ICurrentEquipmentEvent, so it
 * exposes an event type, event time and cache key as well. It inherits equipment id, name and the
 * DateTimeOffset TimeStamp from the note base and adds its own DateTime EventTime, which is set
 * separately.
 */
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core.Helpers;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.EventsData
{
    /// <summary>
    /// Operator notes Equipment status event
    /// </summary>
    [DataContract]
    public class EquipmentStatusNotesEvent : AOperatorNotesEvent, ICurrentEquipmentEvent
    {
        /// <summary>
        /// Defaults to the EquipmentStatus name only while nothing non-empty has been set.
        /// </summary>
        [DataMember]
        public override string NoteType { get { return !string.IsNullOrEmpty(base.NoteType) ? base.NoteType : NotesType.EquipmentStatus.ToString(); } set { base.NoteType = value; } }

        [DataMember]
        public int EquipmentStatusEventId { get; set; }

        [DataMember]
        public int EquipmentStatusId { get; set; }

        [DataMember]
        public string EquipmentStatusIdentifier { get; set; }

        [DataMember]
        public string EquipmentStatusDescription { get; set; }

        /// <summary>
        /// Color is an int here, unlike the string colors on EquipmentStatusCurrent.
        /// </summary>
        [DataMember]
        public int EquipmentStatusColor { get; set; }

        [DataMember]
        public string EquipmentDescription { get; set; }

        [DataMember]
        public string EventType { get { return SignalREventType.EquipmentStatusNote.ToString(); } }

        [DataMember]
        public System.DateTime EventTime { get; set; }

        [DataMember]
        public string CacheKey { get { return CachedChartDataEnum.All.ToString(); } }

        public override string ToString()
        {
            return $"EventType = {EventType}, EquipmentId = {EquipmentId}, Note = {Note}, EventTime = {EventTime}";
        }
    }
}
