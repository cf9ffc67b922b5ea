/*
 * Operator note about a custom command, adding the command's id, identifier and description to the
 * base note fields.
 */
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core.Helpers;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.EventsData
{
    /// <summary>
    /// Custom command operator note event
    /// </summary>
    [DataContract]
    public class CustomCommandNotesEvent : AOperatorNotesEvent
    {
        /// <summary>
        /// Falls back to the CustomCommand name only while the stored value is null or empty; any
        /// value that was set is returned as is.
        /// </summary>
        [DataMember]
        public override string NoteType { get { return !string.IsNullOrEmpty(base.NoteType) ? base.NoteType : NotesType.CustomCommand.ToString(); } set { base.NoteType = value; } }

        [DataMember]
        public int CustomCommandId { get; set; }

        [DataMember]
        public string CustomCommandIdentifier { get; set; }

        [DataMember]
        public string CustomCommandDescription { get; set; }
    }
}
