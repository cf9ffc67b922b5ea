/*
 * Operator note about a part count, adding the count event, part number and count ids plus the
 * count's identifier, description and int color to the base note.
 */
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core.Helpers;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.EventsData
{
    /// <summary>
    /// Operator notes part count event
    /// </summary>
    [DataContract]
    public class PartCountNotesEvent : AOperatorNotesEvent
    {
        /// <summary>
        /// Returns the PartCount name only while the stored value is null or empty.
        /// </summary>
        [DataMember]
        public override string NoteType { get { return !string.IsNullOrEmpty(base.NoteType) ? base.NoteType : NotesType.PartCount.ToString(); } set { base.NoteType = value; } }

        [DataMember]
        public int PartCountEventId { get; set; }

        [DataMember]
        public int PartNumberId { get; set; }

        [DataMember]
        public int PartCountId { get; set; }

        [DataMember]
        public string PartCountIdentifier { get; set; }

        [DataMember]
        public string PartCountDescription { get; set; }

        [DataMember]
        public int PartCountColor { get; set; }
    }
}
