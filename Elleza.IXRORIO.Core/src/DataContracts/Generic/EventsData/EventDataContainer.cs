/*
 * Groups several lists of event data of different kinds, plus a translation dictionary, into one
 * serializable payload.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.EventsData
{
    [DataContract]
    public class EventDataContainer
    {
        [DataMember]
        public List<PartNumberStatusEventData> PartNumberStatusEvent { get; set; }

        [DataMember]
        public List<WorkOrderOperationEventData> WorkOrderOperationEvent { get; set; }

        [DataMember]
        public List<NotesEventData> NotesEvent { get; set; }

        [DataMember]
        public List<UserEventsData> UserEvent { get; set; }

        /// <summary>
        /// Part count event
        /// </summary>
        [DataMember]
        public List<PartCountEventData> PartCountEvent { get; set; }

        [DataMember]
        public List<ProgramNumberEvent> ProgramNumberEvent { get; set; }

        [DataMember]
        public List<PerPeriodData> PerPerioDefinition { get; set; }

        [DataMember]
        public Dictionary<string, string> TranslationList { get; set; }

        /// <summary>
        /// The only member with an initializer, so it starts as an empty list while the others stay
        /// null until assigned; the base type's KnownType attributes allow it to hold any of the
        /// three note subclasses.
        /// </summary>
        [DataMember]
        public List<AOperatorNotesEvent> OperatorNotesEvents { get; set; } = new List<AOperatorNotesEvent>();
    }
}
