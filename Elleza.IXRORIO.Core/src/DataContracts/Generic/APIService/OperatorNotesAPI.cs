using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
    /// <summary>
    /// API data contract.
    /// </summary>
    [DataContract]
    public class OperatorNotesAPI
    {
        /// <summary>
        /// Gets or sets the name of the equipment.
        /// </summary>
        [DataMember]
        public string EquipmentName { get; set; }

        /// <summary>
        /// Gets or sets the part number.
        /// </summary>
        [DataMember]
        public string PartNumber { get; set; }

        /// <summary>
        /// Gets or sets the work order number.
        /// </summary>
        [DataMember]
        public string WorkOrderNumber { get; set; }

        /// <summary>
        /// Gets or sets the work order operation.
        /// </summary>
        [DataMember]
        public string WorkOrderOperation { get; set; }

        /// <summary>
        /// Gets or sets the type of the note.
        /// </summary>
        [DataMember]
        public string NoteType { get; set; }

        /// <summary>
        /// Gets or sets the note.
        /// </summary>
        [DataMember]
        public string Note { get; set; }

        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        [DataMember]
        public DateTimeOffset StartTime { get; set; }

        /// <summary>
        /// Gets or sets the duration.
        /// </summary>
        [DataMember]
        public double Duration { get; set; }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        [DataMember]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the good part count.
        /// </summary>
        [DataMember]
        public int GoodPartCount { get; set; }

        /// <summary>
        /// Gets or sets the scrap part count.
        /// </summary>
        [DataMember]
        public int ScrapPartCount { get; set; }

        /// <summary>
        /// Gets or sets the note type reference data; it can be any string value, like a part number.
        /// </summary>
        [DataMember]
        public string NoteTypeReferenceData { get; set; }

    }
}
