/*
 * Base data contract for operator notes tied to equipment, work order, part and user, carrying a
 * note text, duration and good and scrap counts. The KnownType attributes let the data contract
 * serializer read and write the three derived note classes when they are held through this
 * abstract type, as in EventDataContainer.OperatorNotesEvents.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.EventsData
{
    [DataContract]
    [KnownType(typeof(EquipmentStatusNotesEvent))]
    [KnownType(typeof(PartCountNotesEvent))]
    [KnownType(typeof(CustomCommandNotesEvent))]
    public abstract class AOperatorNotesEvent
    {
        [DataMember]
        public int EquipmentId { get; set; }

        [DataMember]
        public string EquipmentName { get; set; }

        [DataMember]
        public string WorkOrderNumber { get; set; }

        [DataMember]
        public string WorkOrderOperation { get; set; }

        [DataMember]
        public string PartNumber { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public DateTimeOffset TimeStamp { get; set; }

        /// <summary>
        /// Virtual so each derived note can return its own default type name when none was set.
        /// </summary>
        [DataMember]
        public virtual string NoteType { get; set; }

        [DataMember]
        public string Note { get; set; }

        [DataMember]
        public string NoteTypeReferenceData { get; set; }  // JSON data that may be needed for the note, subtype

        [DataMember]
        public double Duration { get; set; }

        [DataMember]
        public int GoodPartCount { get; set; }

        [DataMember]
        public int ScrapPartCount { get; set; }
    }
}
